/*
 * Defines the SMTP configuration that the email sender loads and reads when sending mail.
 * MailSettings wraps a single SMTPSettings section, and each SMTPSettings field carries WebSetting
 * attributes that describe how it is shown for editing. The password is marked
 * StoreEncrypted(true), and the From address field has an inline action that calls the
 * TestSMTPSettings web method.
 */
using System.ComponentModel;
using System.Configuration;
using ModuleShared;

namespace EmailSenderPlugin
{
	[DisplayName("Mail / SMTP")]
	public class MailSettings : SettingStore
	{
		public SMTPSettings	SMTP		= new SMTPSettings();
	}

	[Description("External Services")]
	[SettingsGroupName("Email / SMTP:email")]
	public class SMTPSettings : SettingSectionStore
	{
		[WebSetting("Use SSL for SMTP", "", false, "", "", "", false, "", "", "", null, 10)]
		public bool UseSSL = false;

		/// <summary>
		/// Stays null until it is configured, and SendMail passes it along only when a username is
		/// also set.
		/// </summary>
		[StoreEncrypted(true)]
		[WebSetting("SMTP Password",
			"If you're using GMail - you will need to request an [application specific password](https://security.google.com/settings/security/apppasswords) to send emails via AMP.", false, "", "Password", "", false, "Password", "", "", null, 10)]
		public string Password = null;

		[WebSetting("SMTP Server Address", "", false, "", "", "", false, "", "", "", null, 10)]
		public string Host = "localhost";
		
		[WebSetting("SMTP Server Port", "", false, "", "", "", false, "", "", "", null, 10)]
		public int Port = 25;

		/// <summary>
		/// If this is empty or whitespace, SendMail sends without any credentials at all.
		/// </summary>
		[WebSetting("SMTP Username", "", false, "", "", "", false, "Username", "", "", null, 10)]
		public string Username = "";

		/// <summary>
		/// While this is empty, building the MailMessage throws, and SendMail returns that error as
		/// a failure reason.
		/// </summary>
		[WebSetting("Email 'From' address", "The address used for outgoing emails.", false, "", "email", "", false, "noreply@yourdomain.com", "", "", null, 10)]
		[InlineAction("EmailSenderPlugin", "TestSMTPSettings", "Send Test Message")]
		public string EmailFrom = "";
	}
}
