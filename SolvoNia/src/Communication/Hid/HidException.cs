/*
 * An exception that also records the text of the last Win32 error, captured when it is
 * constructed.
 */
using System;
using System.Runtime.InteropServices;

namespace SolvoNia.Communication.Hid
{
    public class HidException : Exception
    {
        /// <summary>
        /// Captured in the constructor, so it reflects the error current at that moment.
        /// </summary>
        private readonly String _lastApiError;

        public HidException(string message)
            : base(message)
        {
            _lastApiError = GetLastMessage();
        }


        public HidException(string message, Exception innerException)
            : base(message, innerException)
        {
            _lastApiError = GetLastMessage();
        }

        public String LastApiError
        {
            get { return _lastApiError; }
        }

        private String GetLastMessage()
        {
            // FormatMessage with 0x1000 (FORMAT_MESSAGE_FROM_SYSTEM) returns the number of
            // characters written. When that is above 2, the trailing line break is cut off;
            // otherwise the NUL-filled string is returned unchanged.
            var message = new string(Convert.ToChar(0), 129);
            var error = Marshal.GetLastWin32Error();
            long count = 0;
            var k = HidPInvokes.FormatMessage(0x1000, ref count, error, 0, message, 128, 0);
            if (k > 2) message = message.Substring(0, k - 2);
            return message;
        }
    }
}
