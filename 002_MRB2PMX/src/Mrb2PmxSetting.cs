/*
 * Mrb2PmxSettingData holds the application's settings as public read/write properties, which is
 * the shape XmlSerializer needs to write and read them. Mrb2PmxSetting owns one instance in data
 * and fills part of it with defaults through Clear when it is constructed. It saves that instance
 * to, or loads it from, an XML file that the caller names inside the startup folder. Loading a
 * missing file resets to defaults, and loading a file that fails to deserialize shows an error,
 * deletes the file and resets. A successful load replaces the data object rather than filling the
 * existing one.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using SharpDX.Direct3D9;

namespace MRB2PMX
{
	/// <summary>
	/// 設定
	/// </summary>
	public class Mrb2PmxSettingData
	{
		private string _EcoAppPath;
		public string EcoAppPath
		{
			set { this._EcoAppPath = value; }
			get { return this._EcoAppPath; }
		}

		private int _Top;
		public int Top
		{
			set { _Top = value; }
			get { return this._Top; }
		}

		private int _Left;
		public int Left
		{
			set { this._Left = value; }
			get { return this._Left; }
		}

		private bool _OutLine;
		public bool OutLine
		{
			set { _OutLine = value; }
			get { return this._OutLine; }
		}

		private int _OutLineWeight;
		public int OutLineWeight
		{
			set { _OutLineWeight = value; }
			get { return this._OutLineWeight; }
		}

		private bool _Unpack;
		public bool Unpack
		{
			set { _Unpack = value; }
			get { return this._Unpack; }
		}

		private bool _Pri;
		public bool Pri
		{
			set { _Pri = value; }
			get { return this._Pri; }
		}

		private bool _Zoom;
		public bool Zoom
		{
			set { _Zoom = value; }
			get { return this._Zoom; }
		}

		public bool Wepon { get; set; }
		public bool Cache { get; set; }

		public bool Tribelimit { get; set; }

		public bool IsSingleClickChangeEqui { get; set; }

		private bool _Anime;
		public bool Anime
		{
			set { _Anime = value; }
			get { return this._Anime; }
		}

		private int _BackColorR;
		public int BackColorR
		{
			set { _BackColorR = value; }
			get { return this._BackColorR; }
		}

		private int _BackColorG;
		public int BackColorG
		{
			set { _BackColorG = value; }
			get { return this._BackColorG; }
		}

		private int _BackColorB;
		public int BackColorB
		{
			set { _BackColorB = value; }
			get { return this._BackColorB; }
		}

		private bool _Shadow;
		public bool Shadow
		{
			set { _Shadow = value; }
			get { return this._Shadow; }
		}

		private int _SmSize;
		public int SmSize
		{
			set { _SmSize = value; }
			get { return this._SmSize; }
		}

		private int _MultiSample;
		public int MultiSample
		{
			set { _MultiSample = value; }
			get { return this._MultiSample; }
		}
		
		public int ViewWidth { get; set; }
		
		public int ViewHeight { get; set; }

		private bool _FpsDraw;
		public bool FpsDraw
		{
			set { _FpsDraw = value; }
			get { return this._FpsDraw; }
		}
		
		private int _Fps;
		public int Fps
		{
			set { _Fps = value; }
			get { return this._Fps; }
		}
		
		private bool _Gpu;
		public bool Gpu
		{
			set { _Gpu = value; }
			get { return this._Gpu; }
		}
		
		private string _SsPath;
		public string SsPath
		{
			set { _SsPath = value; }
			get { return this._SsPath; }
		}
		
		private bool _SsDisable;
		public bool SsDisable
		{
			set { _SsDisable = value; }
			get { return this._SsDisable; }
		}

		public bool Vertex { get; set; }
		public bool Arm { get; set; }
		public bool Png { get; set; }

		public int Floor { get; set; }
		public int Wall { get; set; }
		
		public bool IsAutoSave { get; set; }
	}
	
	class Mrb2PmxSetting
	{
		public Mrb2PmxSettingData data;
		
		public Mrb2PmxSetting()
		{
			data = new Mrb2PmxSettingData();
			Clear();
		}
		
		/// <summary>
		/// Only these fields are set, and the rest (such as OutLineWeight, Zoom, Fps and
		/// MultiSample) keep their current values, which on a new object are zero or false.
		/// </summary>
		private void Clear()
		{
			data.EcoAppPath = "";
			data.Top = 0;
			data.Left = 0;
			data.OutLine = false;
			data.Unpack = false;
			data.Pri = false;
			data.Anime = false;
			// BackColorR and BackColorG are still 0 on a new object, so the default background
			// color is (0, 0, 255).
			data.BackColorB = 0xFF;
			data.SmSize = 0;
			data.ViewWidth = 800;
			data.ViewHeight = 600;
			data.FpsDraw = false;
			data.Gpu = false;
			// Defaults to the folder of the running executable.
			data.SsPath = Application.StartupPath;
			data.SsDisable = false;
		}

		/// <summary>
		/// Mrb2Pmx.xmlへの保存
		/// </summary>
		public void SaveSetting(string fileName)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Mrb2PmxSettingData));
			// The name is joined to the startup folder, so "Mrb2Pmx.xml" becomes
			// StartupPath\Mrb2Pmx.xml.
			fileName = Application.StartupPath + "\\" + fileName;
			// FileMode.Create truncates an existing file, so every save rewrites the whole file.
			System.IO.FileStream file1 = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
			serializer.Serialize(file1, data);
			file1.Close();
		}

		/// <summary>
		/// Mrb2Pmx.xmlからの復元
		/// </summary>
		public void LoadSetting(string fileName)
		{
			fileName = Application.StartupPath + "\\" + fileName;
			// A missing file is not an error: the current data is reset and nothing is opened.
			if (System.IO.File.Exists(fileName) == false)
			{
				Clear();
				return;
			}
			XmlSerializer serializer = new XmlSerializer(typeof(Mrb2PmxSettingData));
			System.IO.FileStream file1 = null;
			// The file is opened outside the try, so a failure to open it goes to the caller.
			file1 = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
			try
			{
				data = (Mrb2PmxSettingData)serializer.Deserialize(file1);
			}
			catch (InvalidOperationException)
			{
				MessageBox.Show("Mrb2Pmx.xmlにエラーがあるため削除します", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (file1 != null)
				{
					// The stream is closed first because its open handle would keep File.Delete
					// from removing the file.
					file1.Close();
					// Clearing the reference stops the close below from running a second time.
					file1 = null;
				}
				System.IO.File.Delete(fileName);
				Clear();
			}
			if (file1 != null)
			{
				file1.Close();
			}
		}
		
	}
}
