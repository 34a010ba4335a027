/*
 * Tests the plugin against a local netDumbster SMTP server. xUnit builds a new class instance for
 * each test and disposes it afterwards, so each test gets its own server and plugin. The
 * constructor writes a settings file aimed at that server's port, loads it through
 * JsonConfigSerializer, and keeps the WebMethods that Init returns.
 */
using ModuleShared;
using netDumbster.smtp;
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using Xunit;

namespace EmailSenderPlugin.Tests
{
	public class PluginTests : IDisposable
	{
		readonly SimpleSmtpServer server = SimpleSmtpServer.Start();
		readonly FeatureManager features = new FeatureManager();
		readonly PluginMain plugin;
		readonly WebMethods api;

		public PluginTests ()
		{
			var file = Path.GetTempFileName();
			// The doubled braces escape the interpolation, so the file holds one SMTP object with
			// Host, the server's own Port and EmailFrom.
			File.WriteAllText(file, $"{{\"SMTP\":{{\"Host\":\"127.0.0.1\",\"Port\":{server.Configuration.Port},\"EmailFrom\":\"amp@test.local\"}}}}");
			plugin = new PluginMain(new JsonConfigSerializer(file), new ConsoleLogger(), features);
			plugin.Init(out var methods);
			api = (WebMethods)methods;
		}

		public void Dispose ()
		{
			server.Dispose();
		}

		[Fact]
		public async Task FeatureSendsMail ()
		{
			var result = await features.GetFeature<IEmailSender>().SendMail("user@test.local", "Hello", "The body", MailPriority.High);

			Assert.True(result.Status, result.Reason);
			var mail = Assert.Single(server.ReceivedEmail);
			Assert.Equal("amp@test.local", mail.FromAddress.Address);
			Assert.Equal("user@test.local", Assert.Single(mail.ToAddresses).Address);
			Assert.Equal("Hello", mail.Subject);
			Assert.Equal("The body", mail.MessageParts[0].BodyData.Trim());
			// The High priority passed to SendMail is expected to arrive as the urgent priority
			// value on the received message.
			Assert.Equal("urgent", mail.Priority);
		}

		[Fact]
		public async Task TestMessageGoesToProfileEmail ()
		{
			// An empty profile email must make TestSMTPSettings refuse with a reason and send
			// nothing. The same session object then gets an address and must succeed.
			AMPSession.Current = new AMPSession { Email = "" };
			var refused = await api.TestSMTPSettings();
			Assert.Contains("profiles email address", refused.Reason);
			Assert.Empty(server.ReceivedEmail);

			AMPSession.Current.Email = "admin@test.local";
			var result = await api.TestSMTPSettings();
			Assert.True(result.Status, result.Reason);
			Assert.Equal("admin@test.local", Assert.Single(server.ReceivedEmail).ToAddresses.Single().Address);
			Assert.Equal("AMP Test Message", server.ReceivedEmail[0].Subject);
		}

		[Fact]
		public async Task SendMailUsesSettingsChangedByHost ()
		{
			((MailSettings)plugin.SettingStores.Single()).SMTP.UseSSL = true;
			// The store from SettingStores is changed after Init. The send must read UseSSL at
			// call time, so the local server, which offers no secure connection, causes the
			// failure asserted below.
			var result = await plugin.SendMail("user@test.local", "Hello", "The body");

			Assert.Equal("Server does not support secure connections.", result.Reason);
			Assert.Empty(server.ReceivedEmail);
		}
	}
}
