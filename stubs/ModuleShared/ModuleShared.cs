// Stand-in for AMP's plugin SDK and the services the host hands a plugin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace ModuleShared
{
	public abstract class AMPPlugin
	{
		public abstract void Init (out WebMethodsBase APIMethods);
		public abstract IEnumerable<SettingStore> SettingStores { get; }
	}

	public class WebMethodsBase
	{
	}

	public class SettingStore
	{
	}

	public class SettingSectionStore
	{
	}

	public class ActionResult
	{
		public bool Status;
		public string Reason;

		public static ActionResult Success => new ActionResult { Status = true };
		public static ActionResult FailureReason (string Reason) => new ActionResult { Reason = Reason };
	}

	public class AMPSession
	{
		public static AMPSession Current;
		public string Email;
	}

	public static class Utilities
	{
		public static IEnumerable<T> EnumerableFrom<T> (params T[] Items) => Items;
	}

	public interface IConfigSerializer
	{
		T Load<T> (string Name, bool Create, object Options) where T : new();
	}

	public class JsonConfigSerializer : IConfigSerializer
	{
		readonly string file;

		public JsonConfigSerializer (string file)
		{
			this.file = file;
		}

		public T Load<T> (string Name, bool Create, object Options) where T : new()
		{
			return File.Exists(file) ? JsonSerializer.Deserialize<T>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true }) : new T();
		}
	}

	public interface ILogger
	{
		void Debug (string Message);
		void WriteExceptionDebug (Exception Error);
	}

	public class ConsoleLogger : ILogger
	{
		public void Debug (string Message) => Console.WriteLine(Message);
		public void WriteExceptionDebug (Exception Error) => Console.WriteLine(Error);
	}

	public interface IFeatureManager
	{
		void RegisterFeature<T> (T Feature);
	}

	public class FeatureManager : IFeatureManager
	{
		readonly Dictionary<Type, object> features = new Dictionary<Type, object>();

		public void RegisterFeature<T> (T Feature) => features[typeof(T)] = Feature;
		public T GetFeature<T> () => (T)features[typeof(T)];
	}

	public class WebSettingAttribute : Attribute
	{
		public WebSettingAttribute (params object[] Values)
		{
		}
	}

	public class StoreEncryptedAttribute : Attribute
	{
		public StoreEncryptedAttribute (bool Encrypted)
		{
		}
	}

	public class InlineActionAttribute : Attribute
	{
		public InlineActionAttribute (string Module, string Method, string Name)
		{
		}
	}

	public class ScheduleableTaskAttribute : Attribute
	{
		public ScheduleableTaskAttribute (string Name)
		{
		}
	}

	public class JSONMethodAttribute : Attribute
	{
	}
}
