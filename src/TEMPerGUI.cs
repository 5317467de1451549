/*
 * Reads a USB temperature sensor and shows the value in a MediaPortal window as a number and as a
 * thermometer bar. On page load, LoadSettings picks the unit from MediaPortal's weather settings,
 * then InitTEMPer finds devices, opens only the first one and sets up the bar, label and marker
 * for that unit. DrawTemp then reads the sensor and sizes the bar, and if no device is found an
 * error label is shown instead. The unit string must be loaded first, because both later steps
 * branch on it.
 */
using System;
using MediaPortal.GUI.Library;
using MediaPortal.Configuration;
using MediaPortal.Profile;
using TEMPer.Communication;
using Action = MediaPortal.GUI.Library.Action;



namespace MediaPortal.GUI.TEMPer
{
	/// <summary>
	/// MediaPortal plugin window; GetID returns the id that GetWindowId gives.
	/// </summary>
	public class TEMPerGUI : GUIWindow, ISetupForm
	{
		
		const string			m_TempFormat = "00.00";
        double TempC;
        double TempF;
        double height;
        /// <summary>
        /// Screen pixels per texture pixel of the thermometer image, set in InitTEMPer and used to
        /// turn texture heights into shown heights.
        /// </summary>
        float scaleY;
        /// <summary>
        /// Either "C" or "F"; any other value skips every unit branch, so no bar, unit label or
        /// marker is set.
        /// </summary>
        string strTempFormat;
        string[] ComPorts;

        // Objekt einer USB TEMPer Devices
		//
        TEMPerInterface[] Devices;

		#region Skin Variables

        /// <summary>
        /// Each SkinControl id binds the field to the control with that id in the loaded skin file.
        /// </summary>
        [SkinControl(2)]
        protected GUIImage imgThermo = null;
        [SkinControl(5)]
        protected GUIImage imgLineRefC = null;
        [SkinControl(6)]
        protected GUIImage imgLineC = null;
        [SkinControl(7)]
        protected GUIImage imgLineRefF = null;
        [SkinControl(8)]
        protected GUIImage imgLineF = null;
        [SkinControl(9)]
        protected GUIImage imgTempMark = null;
        [SkinControl(10)]
        protected GUILabelControl labTEMPer = null;
        [SkinControl(11)]
        protected GUILabelControl labTempFrmt = null;
        [SkinControl(12)]
        protected GUILabelControl labError = null;
        #endregion

		public TEMPerGUI()
		{
		}

        public string PluginName()
        {
            return "TEMPer";
        }

        public string Description()
        {
            return "TEMPer";
        }

        public string Author()
        {
            return "pluginauthor";
        }

        public void ShowPlugin()
        {
        }

        public bool CanEnable()
        {
            return true;
        }

        public int GetWindowId()
        {
            return 6581;
        }

        public bool DefaultEnabled()
        {
            return true;
        }

        public bool HasSetup()
        {
            return false;
        }

        public bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus, out string strPictureImage)
        {
            strButtonText = PluginName();
            strButtonImage = string.Empty;
            strButtonImageFocus = string.Empty;
            strPictureImage = string.Empty;
            return true;
        }

        #region Overrides
		public override int GetID
		{
			get { return GetWindowId(); }
			set {}
		}

		public override bool Init()
		{
			return Load(GUIGraphicsContext.Skin+@"\TEMPer.xml");
		}

        public override void OnAction(Action action)
        {
            base.OnAction(action);
        }

		public void LoadSettings()
		{
            using (Settings reader = new Settings(Config.GetFile(Config.Dir.Config, "MediaPortal.xml")))
			{
                // Falls back to "C" when the weather temperature setting is missing.
                strTempFormat = reader.GetValueAsString("weather", "temperature", "C");                
            }
		}

		public void InitTEMPer()
		{
            // The float cast avoids integer division: for example, a shown height of 300 over a
            // texture height of 600 gives 0.5.
            scaleY = (float)imgThermo.Height / imgThermo.TextureHeight;
            ComPorts = TEMPerInterface.FindDevices();
            // With no ports, Devices stays null and OnPageLoad shows the error label instead of
            // calling DrawTemp.
            if (ComPorts.Length == 0) return;
			if(ComPorts.Length > 0)
			{
                Devices = new TEMPerInterface[ComPorts.Length];
                Devices[0] = new TEMPerInterface(ComPorts[0]);

                if (strTempFormat == "C")
				{
                    imgLineC.Visible = true;
					imgLineC.Refresh();
                    labTempFrmt.Label = "°C";
                    imgTempMark.SetFileName(GUIGraphicsContext.Skin + @"\media\TEMperMarkC.png");
                    imgTempMark.Refresh();
				}

                if (strTempFormat == "F")
                {
                    imgLineF.Visible = true;
                    imgLineF.Refresh();
                    labTempFrmt.Label = "°F";
                    imgTempMark.SetFileName(GUIGraphicsContext.Skin + @"\media\TEMperMarkF.png");
                    imgTempMark.Refresh();
                }
			}
		}

        public void DrawTemp()
		{
			TempC = Devices[0].ReadTEMP();
            // Only this second reading is kept.
            TempC = Devices[0].ReadTEMP();
            TempF = TEMPerInterface.CtoF(TempC);
            if (strTempFormat == "C")
			{
                labTEMPer.Label = TempC.ToString(m_TempFormat);
                if (TempC <= 40 && TempC >= 10)
                {
                    // The bar hangs down from the 40° top, with its length set by the reference
                    // texture height per degree. For example, with scaleY 0.5, a texture height of
                    // 4 and 25 °C, the height is 0.5*4*15+2.5=32.5, which Convert.ToInt32 rounds
                    // to even, giving 32.
                    height = scaleY * imgLineRefC.TextureHeight * (40 - TempC) + 5 * scaleY;
                    imgLineC.Height = Convert.ToInt32(height);
                }

                if (TempC < 10)
                {
                    // Below 10 °C the bar is clamped to 9, one step past the scale's bottom. Above
                    // 40 °C no branch runs, so the bar keeps its old height.
                    TempC = 9;
                    height = scaleY * imgLineRefC.TextureHeight * (40 - TempC) + 5 * scaleY;
                    imgLineC.Height = Convert.ToInt32(height);
                }
			}

            if (strTempFormat == "F")
			{
				labTEMPer.Label = TempF.ToString(m_TempFormat);
				// 50–104 °F is the same 10–40 °C scale.
				if (TempF <= 104 && TempF >= 50)
				{
				    height = scaleY * imgLineRefF.TextureHeight*(104 - TempF) + 5*scaleY;
				    imgLineF.Height = Convert.ToInt32(height);
				}
				if(TempF < 50)
				{
				    TempF=49;
				    height = scaleY * imgLineRefF.TextureHeight * (104 - TempF) + 5 * scaleY;
				    imgLineF.Height = Convert.ToInt32(height);
				}
			}
        }

		protected override void OnPageLoad()
		{   
			LoadSettings();
			InitTEMPer();

			// ComPorts is filled by InitTEMPer, so it must run before this check.
			if(ComPorts.Length>0)
			{
                DrawTemp();
			}
			else
			{
				labError.Label = "No TEMPer device found";
			}
		} 
        #endregion
    }
}
