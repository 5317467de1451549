// Stand-in for the MediaPortal host, with no renderer: the host prints a window's controls. '\' in paths is a folder separator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace MediaPortal.GUI.Library
{
	public interface ISetupForm
	{
		string PluginName();
		string Description();
		string Author();
		void ShowPlugin();
		bool CanEnable();
		int GetWindowId();
		bool DefaultEnabled();
		bool HasSetup();
		bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus, out string strPictureImage);
	}

	public class SkinControlAttribute : Attribute
	{
		public int ID;

		public SkinControlAttribute(int id)
		{
			ID = id;
		}
	}

	public static class GUIGraphicsContext
	{
		public static string Skin;
	}

	public class Action
	{
		public enum ActionType { ACTION_PREVIOUS_MENU }

		public ActionType wID;

		public Action(ActionType actionType)
		{
			wID = actionType;
		}
	}

	public class GUIControl
	{
		public int GetID;
		public int Height;
		public bool Visible;

		// Nothing to redraw: the host prints controls as they stand.
		public void Refresh()
		{
		}
	}

	public class GUIImage : GUIControl
	{
		public string FileName { get; private set; }

		public void SetFileName(string fileName)
		{
			FileName = fileName.Replace('\\', Path.DirectorySeparatorChar);
		}

		// The height field of the PNG header.
		public int TextureHeight
		{
			get
			{
				byte[] png = File.ReadAllBytes(FileName);
				return png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
			}
		}
	}

	public class GUILabelControl : GUIControl
	{
		public string Label;
	}

	public class GUIWindow
	{
		public List<GUIControl> Controls = new List<GUIControl>();

		public virtual int GetID { get; set; }

		public virtual bool Init()
		{
			return true;
		}

		// Creates the skin's controls and hands each to the field marked [SkinControl] with its id.
		public bool Load(string skinFile)
		{
			XDocument skin = XDocument.Load(skinFile.Replace('\\', Path.DirectorySeparatorChar));
			foreach (XElement element in skin.Root.Element("controls").Elements("control"))
			{
				// In this stub every control whose type is not image becomes a label, whereas
				// MediaPortal builds a control of the kind that the type element names.
				GUIControl control = new GUILabelControl();
				if ((string)element.Element("type") == "image")
				{
					GUIImage image = new GUIImage();
					if (element.Element("texture") != null) image.SetFileName(GUIGraphicsContext.Skin + @"\media\" + element.Element("texture").Value);
					control = image;
				}
				control.GetID = (int)element.Element("id");
				control.Height = (int?)element.Element("height") ?? 0;
				control.Visible = (bool?)element.Element("visible") ?? true;
				Controls.Add(control);
				foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					SkinControlAttribute attribute = field.GetCustomAttribute<SkinControlAttribute>();
					if (attribute != null && attribute.ID == control.GetID) field.SetValue(this, control);
				}
			}
			return true;
		}

		public virtual void OnAction(Action action)
		{
			if (action.wID == Action.ActionType.ACTION_PREVIOUS_MENU) GUIWindowManager.ShowPreviousWindow();
		}

		protected internal virtual void OnPageLoad()
		{
		}
	}

	public static class GUIWindowManager
	{
		static Dictionary<int, GUIWindow> Windows = new Dictionary<int, GUIWindow>();
		static Stack<int> History = new Stack<int>();

		// The home window, 0, is active at start.
		public static int ActiveWindow { get; private set; }

		public static void Add(GUIWindow window)
		{
			Windows[window.GetID] = window;
		}

		public static void ActivateWindow(int windowId)
		{
			if (windowId != ActiveWindow) History.Push(ActiveWindow);
			Show(windowId);
		}

		public static void ShowPreviousWindow()
		{
			if (History.Count > 0) Show(History.Pop());
		}

		static void Show(int windowId)
		{
			ActiveWindow = windowId;
			GUIWindow window;
			if (Windows.TryGetValue(windowId, out window)) window.OnPageLoad();
		}

		public static void OnAction(Action action)
		{
			GUIWindow window;
			if (Windows.TryGetValue(ActiveWindow, out window)) window.OnAction(action);
		}
	}
}

namespace MediaPortal.Configuration
{
	public static class Config
	{
		public enum Dir { Config }

		// Every folder is the running program's own.
		public static string GetFile(Dir dir, string fileName)
		{
			return Path.Combine(AppContext.BaseDirectory, fileName);
		}
	}
}

namespace MediaPortal.Profile
{
	// Reads <profile><section name=".."><entry name="..">value</entry></section></profile>.
	public class Settings : IDisposable
	{
		XDocument Profile;

		public Settings(string fileName)
		{
			if (File.Exists(fileName)) Profile = XDocument.Load(fileName);
		}

		public string GetValueAsString(string section, string entry, string defaultValue)
		{
			if (Profile == null) return defaultValue;
			XElement found = Profile.Root.Elements("section").Where(s => (string)s.Attribute("name") == section)
				.Elements("entry").FirstOrDefault(e => (string)e.Attribute("name") == entry);
			return found == null ? defaultValue : found.Value;
		}

		public void Dispose()
		{
		}
	}
}
