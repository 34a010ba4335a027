/*
 * Sends plain-text email over SMTP using settings loaded once in the constructor. Init gives the
 * host a WebMethods instance and registers the plugin as the IEmailSender feature, so other code
 * can send mail through SendMail, which is also offered as a scheduleable task. Each send builds
 * its own SmtpClient from the settings, and any error is logged and returned as a failed
 * ActionResult instead of being thrown.
 */
using ModuleShared;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;

namespace EmailSenderPlugin
{
	public interface IEmailSender
	{
		Task<ActionResult> SendMail (string To, string Subject, string Message, MailPriority Priority = MailPriority.Normal);
	}

	public class PluginMain : AMPPlugin, IEmailSender
	{
		readonly MailSettings settings;
		readonly ILogger log;
		readonly IFeatureManager features;

		public PluginMain (IConfigSerializer config, ILogger log, IFeatureManager features)
		{
			settings	= config.Load<MailSettings>("", true, null);

			this.log		= log;
			this.features	= features;
		}

		public override void Init (out WebMethodsBase APIMethods)
		{
			APIMethods = new WebMethods(this);

			// After this registration, code that asks the feature manager for IEmailSender gets
			// this instance.
			features.RegisterFeature<IEmailSender>(this);
		}

		[ScheduleableTask("Send an email")]
		public async Task<ActionResult> SendMail (string To, string Subject, string Message, MailPriority Priority = MailPriority.Normal)
		{
			// A new client is created for every call and disposed when the using block ends. A
			// blank username gives null Credentials, so no login is attempted.
			using (var smtp = new SmtpClient(settings.SMTP.Host, settings.SMTP.Port)
			{
				EnableSsl			= settings.SMTP.UseSSL,
				Credentials			= string.IsNullOrWhiteSpace(settings.SMTP.Username)? null : new NetworkCredential(settings.SMTP.Username, settings.SMTP.Password)
			})
			{
				try
				{
					log.Debug($"Sending email to {To}...");

					var m = new MailMessage(settings.SMTP.EmailFrom, To, Subject, Message)
					{
						IsBodyHtml		= false,
						Priority		= Priority
					};

					await smtp.SendMailAsync(m);

					log.Debug("Done.");

					return ActionResult.Success;
				}
				catch (Exception e)
				{
					// The full exception goes only to the debug log.
					log.Debug($"Unable to send email: {e}");
					log.WriteExceptionDebug(e);

					// Callers get only the exception message.
					return ActionResult.FailureReason(e.Message);
				}
			}
		}

		public override IEnumerable<SettingStore> SettingStores => Utilities.EnumerableFrom(settings);
	}
}
