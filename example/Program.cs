/*
 * Runs the plugin from the command line: args[0] is the settings file, and args[1] chooses between
 * sending a mail through the registered IEmailSender feature and the SMTP test message.
 */
using EmailSenderPlugin;
using ModuleShared;
using System;
using System.Net.Mail;

var features = new FeatureManager();
var plugin = new PluginMain(new JsonConfigSerializer(args[0]), new ConsoleLogger(), features);
plugin.Init(out var methods);

ActionResult result;
if (args[1] == "send")
	result = await features.GetFeature<IEmailSender>().SendMail(args[2], args[3], args[4], args.Length > 5 ? Enum.Parse<MailPriority>(args[5]) : MailPriority.Normal);
else
{
	// The test reads its recipient from AMPSession.Current, so the session is set first, with an
	// empty address when none is given.
	AMPSession.Current = new AMPSession { Email = args.Length > 2 ? args[2] : "" };
	result = await ((WebMethods)methods).TestSMTPSettings();
}
Console.WriteLine(result.Status ? "Success" : "Failed: " + result.Reason);
