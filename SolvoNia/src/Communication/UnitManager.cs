/*
 * Manages a group of addressed units that share one packet channel. Discovery sends a packet to
 * address 254 with command 0, takes the unit count from the reply's address, and rebuilds the unit
 * list with one Unit per index. The nested UnitBase holds one unit's address and sends commands
 * through the manager's channel. Disconnections reported by the channel are re-raised as the
 * manager's own Disconnection event.
 */
using System;
using System.Collections.Generic;

namespace SolvoNia.Communication
{
	/// <summary>
	/// UnitManager can communicate with a group of Units
	/// </summary>
	public class UnitManager : IDisposable
	{
		readonly PacketChannel _packetChannel;
		readonly List<Unit> _units = new List<Unit>();

		/// <summary>
		/// construct
		/// </summary>
		/// <param name="channel"></param>
		public UnitManager(IChannel channel)
		{
			_packetChannel = new PacketChannel(channel, null);
			// Forwards channel disconnections to subscribers of this manager's Disconnection
			// event.
			_packetChannel.Disconnection += PacketChannelDisconnection;
		}

		/// <summary>
		/// iterate the units
		/// </summary>
		public IEnumerable<Unit> Units
		{
			get { return _units; }
		}

		/// <summary>
		/// unit count
		/// </summary>
		public int UnitCount
		{
			get { return _units.Count; }
		}

		/// <summary>
		/// indexed access on the units, not safe from exceptions on enumeration changes
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public Unit this[int index]
		{
			get { return _units[index]; }
		}

		//IDisposable

		public void Dispose()
		{
			_packetChannel.Dispose();
		}

		/// <summary>
		/// update our unit list
		/// </summary>
		public void RefreshConnections()
		{
			// The unit list is replaced only after the count is read; a null discovery reply
			// leaves it empty.
			_packetChannel.Clear();

			var unitCount = GetUnitCount();
			_units.Clear();
			// Indexes run from 0 to count minus 1, so a count of 4 yields units 0, 1, 2 and 3.
			for(byte idx = 0; idx < unitCount; ++idx)
				_units.Add(new Unit(this, idx));
		}

		public void FlushConnections()
		{
			_packetChannel.Clear();

			var unitCount = GetUnitCount();
			_units.Clear();
			for (byte idx = 0; idx < unitCount; ++idx)
				_units.Add(new Unit(this, idx));
		}

		public void TryFlushConnections()
		{
			_packetChannel.Clear();

			// Same rebuild as FlushConnections, but discovery goes through CheckSendSynchronous
			// instead of SendSynchronous.
			var unitCount = TryGetUnitCount();
			_units.Clear();
			for (byte idx = 0; idx < unitCount; ++idx)
				_units.Add(new Unit(this, idx));
		}

		public void ClearChannel()
		{
			_packetChannel.Clear();
		}

		void PacketChannelDisconnection(object sender, EventArgs args)
		{
			InvokeDisconnection();
		}

		byte GetUnitCount()
		{
			//discover unit count
			var discovery = new Packet(254, 0);
			var response = _packetChannel.SendSynchronous(discovery, false, null);
			if (response == null)
				return 0;
			// Example: a reply from address 250 gives 254 - 250 = 4 units.
			return (byte)(254 - response.Address);
		}

		byte TryGetUnitCount()
		{
			//discover unit count
			var discovery = new Packet(254, 0);
			var response = _packetChannel.CheckSendSynchronous(discovery, false, null);
			if (response == null)
				return 0;
			return (byte)(254 - response.Address);
		}

		public class UnitBase
		{
			readonly byte _address;
			readonly UnitManager _manager;

			public UnitBase(UnitManager manager, byte address)
			{
				_manager = manager;
				_address = address;
			}

			protected void ClearChannel()
			{
				_manager.ClearChannel();
			}

			protected byte[] SendSynchronous(Command command, TimeSpan? timeoutoverride = null)
			{
				// Sends the command with an empty payload.
				return SendSynchronous(command, new byte[0], timeoutoverride);
			}

			public byte[] SendSynchronous(Command command, byte[] data, TimeSpan? timeoutoverride = null, bool triggerDisconnect = true)
			{
				var request = new Packet(_address, (byte)command, data);

				var response = _manager._packetChannel.SendSynchronous(request, triggerDisconnect, timeoutoverride);
				// A reply counts only if it is valid, echoes the request's command and is
				// addressed to 255; otherwise the caller gets null.
				if (response != null && response.IsValid && request.Command == response.Command && response.Address == 255)
					return response.Data;

				return null;
			}

			protected void SendAsynchronous(Command command, byte[] data)
			{
				var request = new Packet(_address, (byte)command, data);

				_manager._packetChannel.SendAsynchronous(request);
			}

			protected void SendAsynchronous(Command command)
			{
				SendAsynchronous(command, new byte[0]);
			}

			public override string ToString()
			{
				return string.Format("Unit {0}", _address);
			}
		}

		public event Action<object, EventArgs> Disconnection;

		void InvokeDisconnection()
		{
			// Copies the handler to a local so that it cannot become null between the check and
			// the call.
			var handler = Disconnection;
			if (handler != null)
				handler(this, new EventArgs());
		}
	}
}
