// Stand-in for the TEMPer thermometer driver: each file in the folder TEMPER_DEVICES is a thermometer,
// its name the port, its text the reading in °C.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace TEMPer.Communication
{
	public class TEMPerInterface
	{
		string Port;

		public TEMPerInterface(string port)
		{
			Port = port;
		}

		static string Folder
		{
			get { return Environment.GetEnvironmentVariable("TEMPER_DEVICES") ?? ""; }
		}

		public static string[] FindDevices()
		{
			if (!Directory.Exists(Folder)) return new string[0];
			return Directory.GetFiles(Folder).Select(Path.GetFileName).OrderBy(port => port, StringComparer.Ordinal).ToArray();
		}

		public double ReadTEMP()
		{
			return double.Parse(File.ReadAllText(Path.Combine(Folder, Port)), CultureInfo.InvariantCulture);
		}

		public static double CtoF(double celsius)
		{
			return celsius * 9 / 5 + 32;
		}
	}
}
