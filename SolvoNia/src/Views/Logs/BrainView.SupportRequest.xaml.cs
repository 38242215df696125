/*
 * Handles the support-request form and a few other view events: validating the request, collecting
 * diagnostic files into an e-mail and sending it over SMTP, plus helpers for the end-user setting,
 * sample-rate conversion, series visibility and a keyboard shortcut. BtnInvia_Click drives the
 * request. It checks the fields in a fixed order, then writes configuration, events, logs and a
 * list of recorded logs to temporary files through SaveEvents and SaveLogs, attaches them, and
 * sends. A finally block deletes the temporary files and re-enables the view whether or not
 * sending succeeded. SaveLogs writes out the FlashLogVariable and FlashLogsVal arrays that the
 * flash stream parser fills.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Net;
using System.Net.Mail;
using SolvoNia.ViewModels;
using System.Linq;
using SolvoNia.Resources;
using SolvoNia.BrainService2;

namespace SolvoNia.Views.Logs {
	/// <summary>
	/// Logica di interazione per BrainView.xaml
	/// </summary>
	public partial class BrainView : System.Windows.Controls.UserControl {
		/// <summary>
		/// Switches to end-user values. After SetDelelopersValue(false), each of the ten log combo
		/// handlers is re-run with null sender and args, so those handlers must accept null
		/// arguments. The choice is then stored as EndUserValue = "1" in the application
		/// configuration, updating the key when it exists and adding it otherwise.
		/// </summary>
		private void ChkEndUserValue_Checked(object sender, RoutedEventArgs e) {
			SetDelelopersValue(false);
			cmbLog1_SelectionChanged(null, null);
			cmbLog2_SelectionChanged(null, null);
			cmbLog3_SelectionChanged(null, null);
			cmbLog4_SelectionChanged(null, null);
			cmbLog5_SelectionChanged(null, null);
			cmbLog6_SelectionChanged(null, null);
			cmbLog7_SelectionChanged(null, null);
			cmbLog8_SelectionChanged(null, null);
			cmbLog9_SelectionChanged(null, null);
			cmbLog10_SelectionChanged(null, null);
			if (MainWindow._configuration.AppSettings.Settings.AllKeys.Contains("EndUserValue")) MainWindow._configuration.AppSettings.Settings["EndUserValue"].Value = "1"; else MainWindow._configuration.AppSettings.Settings.Add("EndUserValue", "1");
		}

		/// <summary>
		/// Maps a sample-rate code to milliseconds. Every listed code maps to itself except 2,
		/// which yields 4. Any unlisted code, such as 4 or 0, yields 0.
		/// </summary>
		private int ConvertSampleRateToMillisecond(ushort SampleRate) {
			int milliseconds = 0;
			switch(SampleRate) {
			case 2:
				milliseconds = 4;
				break;
			case 6:
				milliseconds = 6;
				break;
			case 8:
				milliseconds = 8;
				break;
			case 10:
				milliseconds = 10;
				break;
			case 20:
				milliseconds = 20;
				break;
			case 50:
				milliseconds = 50;
				break;
			case 100:
				milliseconds = 100;
				break;
			case 200:
				milliseconds = 200;
				break;
			case 500:
				milliseconds = 500;
				break;
			}
			return milliseconds;
		}
		
		/// <summary>
		/// Validation stops at the first failure, each with its own warning, in this order: e-mail
		/// format, matching confirmation, name, country, problem text, then a BrainViewModel with a
		/// non-zero SampleRate.
		/// </summary>
		private void BtnInvia_Click(object sender, RoutedEventArgs e) {
			if(!IsValidEmail(txtEmail.Text)) {
				MessageBox.Show(Resource.SupportRequestBadEmail, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			if(!txtEmail.Text.Equals(txtEmailRepeat.Text)) {
				MessageBox.Show(Resource.SupportRequestNotEqualEmail, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			if(string.IsNullOrEmpty(txtName.Text)) {
				MessageBox.Show(Resource.SupportRequestNotNameSurname, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			if(string.IsNullOrEmpty(txtNazione.Text)) {
				MessageBox.Show(Resource.SupportRequestNotCountry, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			if(string.IsNullOrEmpty(txtProblema.Text)) {
				MessageBox.Show(Resource.SupportRequestNotText, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			BrainViewModel ViewModel = DataContext as BrainViewModel;
			if(ViewModel == null) return;
			if(ViewModel.SampleRate == 0) {
				MessageBox.Show(Resource.SupportRequestNoSampleRate, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			// The public IP is requested from the update web service; any exception leaves the
			// placeholder "n.d." and does not stop the request.
			string sIP = "n.d.";
			try {
				BrainUpdateSoapClient bus = new BrainUpdateSoapClient();
				sIP = bus.GetIPAddress();
			}
			catch {
			}
			// The view is disabled before the slow work, and the outer finally restores it even if
			// building or sending the message throws.
			GifRead3.Visibility = Visibility.Visible;
			this.IsEnabled = false;
			// The timestamp id appears in the subject, in every attachment name and in the
			// confirmation message, so they can be matched to each other.
			String Id = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff");
			MailMessage mail = new MailMessage();
			string configPath = null, eventsPath = null, logsPath = null, logListPath = null;
			bool errorMail = false;
			string strError = string.Empty;
			try {
			mail.To.Add(new MailAddress("customercare@vendor.example"));
			mail.From = new MailAddress("support@vendor.example", "Support Brain");
			mail.Subject = "Support request n° " + Id;
			mail.SubjectEncoding = System.Text.Encoding.UTF8;
			mail.ReplyToList.Add(new MailAddress(txtEmail.Text));
			// The body is HTML (see IsBodyHtml below), built by concatenating the form text as
			// typed.
			String body = "Email for reply: <b>" + txtEmail.Text + "</b><br />";
			body += MainWindow._DemoMode ? "<b>DEMO MODE</b><br />" : "";
			body += "Name and surname: " + txtName.Text + "</b><br />";
			body += "Country: " + txtNazione.Text + "</b><br />";
			body += "IP address: " + sIP + "</b><br />";
			body += "Problem: " + txtProblema.Text + "<br />";
			mail.Body = body;
			mail.BodyEncoding = System.Text.Encoding.UTF8;
			mail.IsBodyHtml = true;
			// The configuration is written to a temp file even in demo mode but attached only
			// outside it; the path is kept so the finally block deletes the file.
			configPath = Path.GetTempFileName();
			ViewModel.SaveToFile(configPath);
			if(!MainWindow._DemoMode) {
				Attachment sw1 = new Attachment(configPath) {
					Name = "Config-" + Id + ".mtr"
				};
				mail.Attachments.Add(sw1);
				eventsPath = Path.GetTempFileName();
				// SaveEvents and SaveLogs always return true, so these attachments are added
				// whenever no exception occurs; both first download data from the device and then
				// write it.
				if(SaveEvents(eventsPath)) {
					Attachment sa2 = new Attachment(eventsPath) {
						Name = "Events-" + Id + ".csv"
					};
					mail.Attachments.Add(sa2);
				}
				logsPath = Path.GetTempFileName();
				if(SaveLogs(logsPath)) {
					Attachment sa1 = new Attachment(logsPath) {
						Name = "Logs-nbr-" + DownloadedFly.ToString() + "-" + Id + ".csv"
					};
					mail.Attachments.Add(sa1);
					ViewModel.IsLogDownload = false;
				}
				logListPath=Path.GetTempFileName();
				string sTemp=string.Empty;
				// Writes one line per non-zero FlashLogsFATFile entry, skipping zero entries; when
				// every entry is zero, no list file is attached.
				for(int i=0; i<=FlashLogsFATFile.GetUpperBound(0); i++) {
					if(FlashLogsFATFile[i]!=0)
					sTemp+="Recorded Log " + FlashLogsFATFile[i].ToString()+"\n";
				}
				if(!String.IsNullOrEmpty(sTemp)) {
					File.WriteAllText(logListPath, sTemp);
					Attachment sa1=new Attachment(logListPath) {
						Name = "Recorded-Logs-List-" + Id + ".csv"
					};
					mail.Attachments.Add(sa1);
			    }
			}
			// The user's file keeps its own name, prefixed with the id; its size was checked only
			// when it was chosen in btnOpenFile_Click.
			if(!String.IsNullOrEmpty(txtAttach.Text)) {
				Attachment sw5 = new Attachment(txtAttach.Text) {
					Name = "UserFile-" + Id + "-" + Path.GetFileName(txtAttach.Text)
				};
				mail.Attachments.Add(sw5);
			}
			// The SMTP credentials are built from application settings instead of the default
			// Windows credentials.
			NetworkCredential myCreds = new System.Net.NetworkCredential("support@vendor.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword"]);
			SmtpClient client = new SmtpClient("mail.vendor.example");
			client.UseDefaultCredentials = false;
			client.Credentials = myCreds;
			// A send failure is recorded rather than rethrown, so cleanup and the error message
			// below still run; the exception text is shown to the user.
			try {
				client.Send(mail);
			}
			catch(Exception e2) {
				errorMail = true;
				strError = e2.Message;
			}
			finally {
				mail.Dispose();
				client.Dispose();
			}
			}
			finally {
				// Disposing the message before deleting the temp files releases the file handles
				// held by its attachments; DeleteTempFile skips paths that were never created and
				// are still null.
				mail.Dispose();
				DeleteTempFile(configPath);
				DeleteTempFile(eventsPath);
				DeleteTempFile(logsPath);
				DeleteTempFile(logListPath);
				this.IsEnabled = true;
				GifRead3.Visibility = Visibility.Collapsed;
			}
			// On success the send button is disabled, so the same request cannot be sent again
			// from this view.
			if(errorMail) {
				MessageBox.Show(Resource.SupportRequestError + " " + strError, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Error);
			} else {
				MessageBox.Show(String.Format(Resource.SupportRequestOK, Id), Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Information);
				BtnInvia.IsEnabled = false;
			}
		}
		
		public static bool IsValidEmail(string emailAddress) {
			return new Regex(@"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*\z", RegexOptions.IgnoreCase).IsMatch(emailAddress);
		}

		/// <summary>
		/// Best-effort removal: null paths are skipped, and I/O or permission errors are swallowed
		/// so cleanup cannot replace the outcome of sending.
		/// </summary>
		private static void DeleteTempFile(string path) {
			if(path == null) return;
			try {
				File.Delete(path);
			}
			catch(IOException) {
			}
			catch(UnauthorizedAccessException) {
			}
		}

		/// <summary>
		/// Clears EventLogs first so newly downloaded events are not appended to an earlier
		/// download before saving.
		/// </summary>
		private bool SaveEvents(string sPath) {
			EventLogs.Clear();
			DownloadEventsFromBrain();
			SaveEventFile(sPath);
			return true;
		}

		/// <summary>
		/// Cancels copy, cut and paste on the confirmation box, so the address must be typed a
		/// second time; this is what gives the equality check in BtnInvia_Click its point.
		/// </summary>
		private void txtEmailRepeat_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if ((e.Command == ApplicationCommands.Copy) ||
				(e.Command == ApplicationCommands.Cut) ||
				(e.Command == ApplicationCommands.Paste))
			{
				e.Handled = true;
			}
		}
		
		private void btnOpenFile_Click(object sender, RoutedEventArgs e) {
			Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
			dlg.Filter = "ZIP files (*.zip)|*.zip|JPG Files (*.jpg)|*.jpg|PNG Files (*.png)|*.png";
			bool? result = dlg.ShowDialog();
			if(result == true) {
				FileInfo fi = new FileInfo(dlg.FileName);
				// Files over 6,000,000 bytes are refused, and any previously chosen attachment
				// stays in place.
				if(fi.Length > 6000000) {
					MessageBox.Show(Resource.SupportRequestAttachMax, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Stop);
					return;
				} else txtAttach.Text = dlg.FileName;
			}
		}
		
		/// <summary>
		/// Downloads the log table, then writes the twelve flash channels with a header name for
		/// each slot. A FlashLogVariable entry of 0 gives the generic name LogN; any other value is
		/// looked up in LogsArrayDefinition by its index field.
		/// </summary>
		private bool SaveLogs(string sPath) {
			DownloadFAT(false, true);
			SaveFile(FlashLogVariable, 
				FlashLogsVal1, FlashLogsVal2, FlashLogsVal3, FlashLogsVal4, FlashLogsVal5, FlashLogsVal6,
				FlashLogsVal7, FlashLogsVal8, FlashLogsVal9, FlashLogsVal10, FlashLogsVal11, FlashLogsVal12,
				FlashLogsCount, 
				(FlashLogVariable[0] == 0) ? "Log1" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[0])
					].Name, 
				(FlashLogVariable[1] == 0) ? "Log2" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[1])
					].Name, 
				(FlashLogVariable[2] == 0) ? "Log3" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[2])
					].Name, 
				(FlashLogVariable[3] == 0) ? "Log4" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[3])
					].Name, 
				(FlashLogVariable[4] == 0) ? "Log5" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[4])
					].Name, 
				(FlashLogVariable[5] == 0) ? "Log6" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[5])
					].Name, 
				(FlashLogVariable[6] == 0) ? "Log7" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[6])
					].Name, 
				(FlashLogVariable[7] == 0) ? "Log8" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[7])
					].Name, 
				(FlashLogVariable[8] == 0) ? "Log9" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[8])
					].Name, 
				(FlashLogVariable[9] == 0) ? "Log10" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[9])
					].Name, 
				(FlashLogVariable[10] == 0) ? "Log11" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[10])
					].Name, 
				(FlashLogVariable[11] == 0) ? "Log12" 
					: LogsArrayDefinition[
						LogsArrayDefinition.FindIndex(x => x.index == FlashLogVariable[11])
					].Name, 
				FlashLastReadIndex, 
				false,
				FlashLogSampleRate, sPath);
			return true;
		}
		
		/// <summary>
		/// Builds an 11-character mask of which series to show. The first two slots with a non-zero
		/// FlashLogVariable get '1', and the scan then stops; the array's last slot is never
		/// examined. For example, variables {0, 5, 0, 7, 9, …} give "01010000000", and all zeros
		/// give "11000000000", which shows the first two.
		/// </summary>
		private void CalculateShowSeries() {
			ShowSeries = "00000000000";
			byte NotZero = 0;
			for(int i = 0; i <= FlashLogVariable.GetUpperBound(0) - 1; i++) {
				if(FlashLogVariable[i] != 0) {
					ShowSeries = ShowSeries.Substring(0, i) + "1" + ShowSeries.Substring(i + 1);
					NotZero++;
					if(NotZero > 1) {
						break;
					}
				}
			}
			if(NotZero == 0) ShowSeries = "11000000000";
		}

		/// <summary>
		/// Left Ctrl acts as a shortcut for the selected tab. On tabs 1 and 4 it presses whichever
		/// of the start or stop button is visible. On tab 5 it starts an event download only while
		/// GifEvent is collapsed.
		/// </summary>
		private void UserControl_KeyDown(object sender, KeyEventArgs e) {
			if(e.Key == Key.LeftCtrl) {
				if(TabLogs.SelectedIndex == 1) {
					if(RTStart.Visibility == Visibility.Visible) RTStart.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
					else RTStop.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
				} else if(TabLogs.SelectedIndex == 4) {
					if(RTStartVib2.Visibility == Visibility.Visible) RTStartVib2.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
					else RTStopVib2.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
				} else if(TabLogs.SelectedIndex == 5) {
					if(GifEvent.Visibility == Visibility.Collapsed)
						DownloadEvents.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
				}
			}
		}
		
	}
}
