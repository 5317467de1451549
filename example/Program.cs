// MediaPortal's part: lists the plugin, opens its window, prints it, goes back.
using System;
using System.IO;
using MediaPortal.GUI.Library;
using MediaPortal.GUI.TEMPer;
using Action = MediaPortal.GUI.Library.Action;

namespace Example
{
	class Program
	{
		static void Main()
		{
			TEMPerGUI plugin = new TEMPerGUI();
			string text, image, imageFocus, picture;
			// Only the home button text is printed; the three image names are fetched but unused.
			bool home = plugin.GetHome(out text, out image, out imageFocus, out picture);
			Console.WriteLine("{0} ({1}, by {2}): can enable {3}, enabled {4}, setup {5}, window {6}, home button {7} \"{8}\"",
				plugin.PluginName(), plugin.Description(), plugin.Author(), plugin.CanEnable(), plugin.DefaultEnabled(),
				plugin.HasSetup(), plugin.GetWindowId(), home, text);

			// The stub's GUIWindow.Load joins image textures onto this folder, so it is set before
			// Init.
			GUIGraphicsContext.Skin = Path.Combine(AppContext.BaseDirectory, "skin");
			plugin.Init();
			GUIWindowManager.Add(plugin);
			// Activation pushes the home window 0 onto the history, which the back action below
			// pops.
			GUIWindowManager.ActivateWindow(plugin.GetWindowId());
			foreach (GUIControl control in plugin.Controls)
			{
				// Hidden images are skipped, while labels print whether visible or not.
				if (control is GUIImage && control.Visible)
					Console.WriteLine("image {0}: {1}, height {2}", control.GetID, Path.GetFileName(((GUIImage)control).FileName), control.Height);
				if (control is GUILabelControl)
					Console.WriteLine("label {0}: {1}", control.GetID, ((GUILabelControl)control).Label);
			}

			GUIWindowManager.OnAction(new Action(Action.ActionType.ACTION_PREVIOUS_MENU));
			// Prints 0, because the history held only the home window.
			Console.WriteLine("back: window {0} is active", GUIWindowManager.ActiveWindow);
		}
	}
}
