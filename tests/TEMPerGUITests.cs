/*
 * Drives the TEMPerGUI window through the MediaPortal host classes and the file-based thermometer
 * driver, then checks what the window's controls show. Open writes the profile's weather
 * temperature unit, one reading file per thermometer and the device-folder variable, then
 * initializes, registers and activates the window as the example program does. Control then picks
 * a control by its skin id. xUnit builds a new instance for each test, so each test gets its own
 * temporary device folder, which Dispose removes.
 */
using System;
using System.IO;
using MediaPortal.GUI.Library;
using MediaPortal.GUI.TEMPer;
using Xunit;
using Action = MediaPortal.GUI.Library.Action;

namespace TEMPer.Tests
{
	// One class: the stand-ins' state is static.
	public class TEMPerGUITests : IDisposable
	{
		string Devices = Directory.CreateTempSubdirectory().FullName;

		public void Dispose()
		{
			Directory.Delete(Devices, true);
		}

		// Opens the window as the host does; readings in °C for COM3, COM4, ...
		TEMPerGUI Open(string unit, params string[] readings)
		{
			// The profile sits in the program folder that every test shares, so each Open
			// overwrites it with the unit asked for.
			File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "MediaPortal.xml"),
				"<profile><section name=\"weather\"><entry name=\"temperature\">" + unit + "</entry></section></profile>");
			// Readings go to COM3, COM4 and so on. The driver lists ports in ordinal name order,
			// so COM3 stays first for up to seven readings; an eighth would be COM10, which sorts
			// before COM3.
			for (int i = 0; i < readings.Length; i++)
				File.WriteAllText(Path.Combine(Devices, "COM" + (i + 3)), readings[i]);
			Environment.SetEnvironmentVariable("TEMPER_DEVICES", Devices);
			GUIGraphicsContext.Skin = Path.Combine(AppContext.BaseDirectory, "skin");
			TEMPerGUI window = new TEMPerGUI();
			window.Init();
			GUIWindowManager.Add(window);
			GUIWindowManager.ActivateWindow(window.GetWindowId());
			return window;
		}

		static T Control<T>(TEMPerGUI window, int id) where T : GUIControl
		{
			// Find gives null when no control has the id, and the cast throws if the control is of
			// another type.
			return (T)window.Controls.Find(control => control.GetID == id);
		}

		[Fact]
		public void HomeButtonShowsPluginName()
		{
			string text, image, imageFocus, picture;
			Assert.True(new TEMPerGUI().GetHome(out text, out image, out imageFocus, out picture));
			Assert.Equal("TEMPer", text);
		}

		// scaleY is 300 / 150 = 2; a step is 9 pixels in °C and 5 in °F: 2 * 9 * (40 - 30) + 2 * 5 = 190.
		[Theory]
		[InlineData("C", "30.00", 6, "TEMperMarkC.png")]
		[InlineData("F", "86.00", 8, "TEMperMarkF.png")]
		public void ShowsFirstThermometerInUnit(string unit, string reading, int bar, string mark)
		{
			// COM4's 20 °C must not show: the label and bar follow COM3's 30 °C, which CtoF turns
			// into 30 * 9 / 5 + 32 = 86 °F.
			TEMPerGUI window = Open(unit, "30", "20");
			Assert.Equal(reading, Control<GUILabelControl>(window, 10).Label);
			Assert.Equal("°" + unit, Control<GUILabelControl>(window, 11).Label);
			Assert.True(Control<GUIImage>(window, bar).Visible);
			Assert.Equal(190, Control<GUIImage>(window, bar).Height);
			Assert.Equal(mark, Path.GetFileName(Control<GUIImage>(window, 9).FileName));
		}

		// Below the scale the bar is pinned at 9 °C (2 * 9 * 31 + 10) or 49 °F (2 * 5 * 55 + 10);
		// above 104 °F it keeps the skin's height, 10.
		[Theory]
		[InlineData("C", "5", "05.00", 6, 568)]
		[InlineData("F", "5", "41.00", 8, 560)]
		[InlineData("F", "40.5", "104.90", 8, 10)]
		public void BarOutsideScale(string unit, string celsius, string reading, int bar, int height)
		{
			// CtoF gives 5 °C as 41 °F and 40.5 °C as 104.9 °F; the expected label pads to two
			// integer digits, hence 05.00.
			TEMPerGUI window = Open(unit, celsius);
			Assert.Equal(reading, Control<GUILabelControl>(window, 10).Label);
			Assert.Equal(height, Control<GUIImage>(window, bar).Height);
		}

		[Fact]
		public void NoThermometerShowsError()
		{
			// With no readings the device folder exists but is empty, so FindDevices returns no
			// ports.
			Assert.Equal("No TEMPer device found", Control<GUILabelControl>(Open("C"), 12).Label);
		}

		[Fact]
		public void BackLeavesWindow()
		{
			Open("C", "20");
			GUIWindowManager.OnAction(new Action(Action.ActionType.ACTION_PREVIOUS_MENU));
			// Only checks that the active window moved off 6581. Which window it returns to
			// depends on the history left by earlier tests, since the window manager's state is
			// static.
			Assert.NotEqual(6581, GUIWindowManager.ActiveWindow);
		}
	}
}
