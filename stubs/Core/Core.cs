// Stand-in for Sollano.Framework.Core (all but DbHelper, which the data stand-in holds): game time,
// the configuration interface, services the host sets, a log written to a stream, localised texts from a table
// the host loads, random numbers the host may seed, and enum descriptions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Sollano.Framework.Core
{
	/// <summary>Time passed since the last update, in seconds.</summary>
	public class GameTime
	{
		public GameTime(float elapsedGameTime)
		{
			ElapsedGameTime = elapsedGameTime;
		}

		public float ElapsedGameTime { get; }
	}

	public interface IConfigurationService
	{
		T ReadValue<T>(string section, string key, T defaultValue);
	}

	public interface IServiceProvider
	{
		T GetService<T>();
	}

	/// <summary>Services the host registers by type; an unregistered type gives default(T).</summary>
	public class ServiceContainer : IServiceProvider
	{
		readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		public void AddService<T>(T service)
		{
			services[typeof(T)] = service;
		}

		public T GetService<T>()
		{
			object service;
			return services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
		}
	}

	public static class IceFX
	{
		public static ServiceContainer ServiceProvider { get; set; } = new ServiceContainer();
	}

	/// <summary>Localised texts by key, from a table the host loads; a key not in the table gives the key itself.</summary>
	public static class ResourceStrings
	{
		static Dictionary<string, string> texts = new Dictionary<string, string>();

		/// <summary>Replaces the table.</summary>
		public static void Load(IDictionary<string, string> table)
		{
			texts = new Dictionary<string, string>(table);
		}

		public static string GetString(string key)
		{
			string text;
			return texts.TryGetValue(key, out text) ? text : key;
		}
	}

	public class RandomEx
	{
		readonly Random random;

		/// <summary>Seeded from Instance, so seeding Instance makes every RandomEx reproducible.</summary>
		public RandomEx() : this(Instance.random.Next())
		{
		}

		public RandomEx(int seed)
		{
			random = new Random(seed);
		}

		public static RandomEx Instance { get; set; } = new RandomEx(Environment.TickCount);

		public double GetDouble(double min, double max)
		{
			return min + random.NextDouble() * (max - min);
		}

		public int GetInt32(int min, int maxExclusive)
		{
			return random.Next(min, maxExclusive);
		}

		public int GetInt32Inclusive(int min, int max)
		{
			return random.Next(min, max + 1);
		}
	}

	public enum LogLevel
	{
		Verbose,
		Warning,
		Error
	}

	/// <summary>Writes every message to Output (the console's error stream; null writes nowhere).</summary>
	public static class LogManager
	{
		public static TextWriter Output { get; set; } = Console.Error;

		static void Write(LogLevel level, string text)
		{
			if (Output != null)
			{
				Output.WriteLine("{0}: {1}", level, text);
			}
		}

		public static void Verbose(string message)
		{
			Write(LogLevel.Verbose, message);
		}

		public static void Error(string message)
		{
			Write(LogLevel.Error, message);
		}

		public static void Exception(Exception exception)
		{
			Write(LogLevel.Error, exception.ToString());
		}

		public static void Exception(LogLevel level, Exception exception)
		{
			Write(level, exception.ToString());
		}
	}

	public static class EnumHelper
	{
		/// <summary>Maps each value of the enum that has a [Description] to its text; values without one are left out.</summary>
		public static Dictionary<int, string> ParseDescriptions(Type enumType)
		{
			var descriptions = new Dictionary<int, string>();
			foreach (var field in enumType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
			{
				var attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
				if (attributes.Length > 0)
				{
					descriptions[Convert.ToInt32(field.GetValue(null))] = attributes[0].Description;
				}
			}
			return descriptions;
		}
	}
}
