/*
 * Two WPF windows plus two small helper classes. StructImageWindow loads an image file from disk
 * into a draggable window with rounded corners and shrinks it to fit its content area whenever
 * sizes change. It can paste that file into the palette through KDPaletteUtil, and by default
 * deletes the file when it closes. ChemAttrWindow hosts a Chromium browser; on every frame load it
 * gets analysis JSON from KDPaletteUtil.ChemisAnalysis, builds HTML formula text, draws a bar
 * chart bitmap to PathConfig.ChemicalChart and sends the results to the page through
 * window.setData. ChemAttrObject is registered in that page as "ChemicalPropertyJs", so page
 * scripts can call back into the window to paste data or open dev tools.
 */
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Html;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using File = System.IO.File;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.EventHandlers;
using RalteTec.WpfForm.Model;
using CefSharp.WinForms;
using CefSharp;
using RalteTec.Config;
using TalleFen;
using Newtonsoft.Json;
using Size = System.Windows.Size;
using RalteTec.Common;

namespace RalteTec.WpfForm.Windows
{
	public partial class StructImageWindow : Window
	{
		/// <summary>
		/// Full-size decoded image. scaleImageWidth always scales from this, not from image.Source,
		/// which may already hold a shrunk copy.
		/// </summary>
		private BitmapSource bitmapSource;

		private string paletteId = "";

		/// <summary>
		/// The file on show; CloseWindow deletes it and GNormalButton_Click pastes it.
		/// </summary>
		private string imagePath;

		/// <summary>
		/// Frees the HBITMAP that Bitmap.GetHbitmap creates in scaleImageWidth; each rescale
		/// allocates a new GDI handle.
		/// </summary>
		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		public event CloseHandler CloseHandler;

		public StructImageWindow(string paletteId)
		{
			this.InitializeComponent();
			this.paletteId = paletteId;
			this.setImageCorner();
		}

		/// <summary>
		/// A white Border with a 5 px corner radius is used as a VisualBrush opacity mask, so only
		/// the image pixels under its rounded shape stay visible. The border is resized on every
		/// image SizeChanged so that the mask keeps covering the whole image.
		/// </summary>
		private void setImageCorner()
		{
			Border cornerMask = new Border();
			cornerMask.Background = System.Windows.Media.Brushes.@White;
			VisualBrush maskBrush = new VisualBrush();
			maskBrush.Visual = cornerMask;
			this.image.OpacityMask = maskBrush;
			this.image.SizeChanged += delegate
			{
				cornerMask.Width = this.image.ActualWidth;
				cornerMask.Height = this.image.ActualHeight;
			};
			cornerMask.CornerRadius = new System.Windows.CornerRadius(5.0);
		}

		public void ShowWithImage(string path)
		{
			this.Show();
			this.LoadImage(path);
		}

		/// <summary>
		/// Raises CloseHandler before the file is deleted and the window closed. Any exception from
		/// File.Delete, such as a missing or locked file or a null path, is swallowed so the window
		/// still closes.
		/// </summary>
		public void CloseWindow(bool deleteFile = true)
		{
			if (this.CloseHandler != null)
			{
				this.CloseHandler();
			}
			if (deleteFile)
			{
				try
				{
					File.Delete(this.imagePath);
				}
				catch (Exception)
				{
				}
			}
			this.Close();
		}

		/// <summary>
		/// Each load resets the window to its fixed starting size. The file is read fully into
		/// memory first, so decoding runs from the byte array and not from the file. If the bytes
		/// do not convert to a BitmapSource, the `as` cast leaves bitmapSource null and
		/// scaleImageWidth returns early.
		/// </summary>
		public void LoadImage(string path)
		{
			base.Width = 300.0;
			base.Height = 372.0;
			this.imagePath = path;
			byte[] buffer = File.ReadAllBytes(this.imagePath);
			this.bitmapSource = (new ImageSourceConverter().ConvertFrom(buffer) as BitmapSource);
			this.image.Source = this.bitmapSource;
			// Before the first layout pass the content area reports a zero size; in that case the
			// fit is left to Window_SizeChanged.
			if (this.imageContent.ActualWidth != 0.0 && this.imageContent.ActualHeight != 0.0)
			{
				this.scaleImageWidth(this.imageContent.ActualWidth, this.imageContent.ActualHeight);
			}
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			this.CloseWindow(true);
		}

		private void DockPanel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			this.DragMove();
		}

		private void image_SizeChanged(object sender, SizeChangedEventArgs e)
		{
		}

		/// <summary>
		/// Refits on every window resize. Because each fit starts from the original bitmapSource,
		/// repeated resizes do not compound resampling loss.
		/// </summary>
		private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (this.imageContent.ActualWidth != 0.0 && this.imageContent.ActualHeight != 0.0)
			{
				this.scaleImageWidth(this.imageContent.ActualWidth, this.imageContent.ActualHeight);
			}
		}

		/// <summary>
		/// Only shrinks, never enlarges: when the source fits both dimensions, image.Source is left
		/// untouched. Example: a 600x400 source in 300x300 content gives xScale 0.5 and yScale
		/// 0.75, so scale is 0.5 and the result is 300x200 with the aspect ratio kept.
		/// </summary>
		private void scaleImageWidth(double Width_Content, double Height_Content)
		{
			if (this.bitmapSource == null)
			{
				return;
			}
			double srcWidth = this.bitmapSource.Width;
			double srcHeight = this.bitmapSource.Height;
			if (Height_Content < srcHeight || Width_Content < srcWidth)
			{
				double xScale = 1.0;
				if (srcWidth > Width_Content)
				{
					xScale = Width_Content / srcWidth;
				}
				double yScale = 1.0;
				if (srcHeight > Height_Content)
				{
					yScale = Height_Content / srcHeight;
				}
				double scale = Math.Min(xScale, yScale);
				// The casts truncate toward zero, so a scaled size of 299.7 becomes 299.
				int dstWidth = (int)(scale * srcWidth);
				int dstHeight = (int)(scale * srcHeight);
				Bitmap scaled = new Bitmap(dstWidth, dstHeight);
				System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(scaled);
				// Converts the WPF source to a GDI+ Bitmap so Graphics.DrawImage can resample it
				// into the smaller bitmap.
				Bitmap sourceBitmap = this.BitmapImage2Bitmap(this.bitmapSource);
				try
				{
					graphics.DrawImage(sourceBitmap, new System.Drawing.Rectangle(0, 0, dstWidth, dstHeight), new System.Drawing.Rectangle(0, 0, (int)srcWidth, (int)srcHeight), GraphicsUnit.Pixel);
				}
				finally
				{
					graphics.Dispose();
					sourceBitmap.Dispose();
				}
				// Converts the GDI+ result back to WPF through an HBITMAP.
				// CreateBitmapSourceFromHBitmap copies the pixels, so the handle and the scaled
				// bitmap can be released straight afterwards in the finally block.
				IntPtr hBitmap = scaled.GetHbitmap();
				try
				{
					this.image.Source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, System.IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
				}
				finally
				{
					DeleteObject(hBitmap);
					scaled.Dispose();
				}
			}
		}

		/// <summary>
		/// Round-trips the image through a BMP-encoded memory stream. The outer Bitmap constructor
		/// copies the pixels, so the returned bitmap does not depend on the stream that is disposed
		/// when the using block ends.
		/// </summary>
		private Bitmap BitmapImage2Bitmap(BitmapSource bitmapImage)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				BmpBitmapEncoder encoder = new BmpBitmapEncoder();
				encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
				encoder.Save(memoryStream);
				return new Bitmap(new Bitmap(memoryStream));
			}
		}

		/// <summary>
		/// Ordinal, case-sensitive comparison; two null ids count as equal.
		/// </summary>
		internal bool IsRelatePalette(string paletteId)
		{
			return string.Equals(paletteId, this.paletteId);
		}

		/// <summary>
		/// Width and height come from image.Source, so they are the shrunk size if the image was
		/// rescaled. Images whose area exceeds FileCommonTool.MaxImgSize are rejected with the
		/// "ImportFail" message. Otherwise the file is pasted at half its size times the palette
		/// scale, and the window closes and deletes the file.
		/// </summary>
		private void GNormalButton_Click(object sender, RoutedEventArgs e)
		{
			ImageSource source = this.image.Source;
			float width = (float)source.Width;
			float height = (float)source.Height;
			if ((double)(width * height) > FileCommonTool.MaxImgSize)
			{
				ViewLogic.ShowMessage(this, (string)FindResource("ImportFail"));
				return;
			}
			float x = width / 2f * KDPaletteUtil.GetPaletteScale(RalteTecPalette.Instance.Pid);
			float y = height / 2f * KDPaletteUtil.GetPaletteScale(RalteTecPalette.Instance.Pid);
			KDPaletteUtil.PasteImg(new KDPoint(x, y), this.imagePath, width, height, "");
			this.CloseWindow(true);
		}
	}
	public partial class ChemAttrWindow : Window
	{
		/// <summary>
		/// Mirrors the browser's IsBrowserInitialized through its change event; GenChemAttr and
		/// SetLanguage send nothing to the page while this is false.
		/// </summary>
		private bool browserInitialized = false;

		private ChromiumWebBrowser chemPropertyBrowser;

		/// <summary>
		/// Chart bitmap width in pixels, also used as the centre reference for bar positions.
		/// </summary>
		private readonly int bitmapWidth = 180;

		/// <summary>
		/// Set true on each completed frame load and reset to false by InitChemAttr.
		/// </summary>
		public bool IsLoad
		{
			get;
			private set;
		}

		public event ChemAttrCloseHandler CloseHandler;

		public ChemAttrWindow(Window Owner)
		{
			this.InitializeComponent();
			base.Owner = Owner;
			base.Closing += ChemAttrWindow_Closing;
			this.InitChemAttr();
		}

		/// <summary>
		/// Cancels the close so the window and its browser survive; the window is hidden and
		/// CloseHandler is raised instead, and ShowChemAttr can show it again.
		/// </summary>
		private void ChemAttrWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.HideWindow();
		}

		/// <summary>
		/// On each frame load the page is first cleared with empty values, then refilled by
		/// GenChemAttr, then given its language strings.
		/// </summary>
		private void Browser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
		{
			this.IsLoad = true;
			this.SetChemDataAndImage("", "", "", "", "");
			this.GenChemAttr();
			this.SetLanguage();
		}

		/// <summary>
		/// Reloads only when the browser already exists; the reload fires FrameLoadEnd again and so
		/// refreshes the data.
		/// </summary>
		public void ShowChemAttr()
		{
			this.Show();
			if (this.chemPropertyBrowser.IsBrowserInitialized)
			{
				this.chemPropertyBrowser.Reload();
			}
		}

		/// <summary>
		/// Detaches any previous browser from the host, then builds a new one sized from the host's
		/// WPF Width and Height. ChemAttrObject is registered with legacy binding enabled so page
		/// scripts can reach it. A blank chart file is written so the page has an image before the
		/// first analysis.
		/// </summary>
		public void InitChemAttr()
		{
			this.IsLoad = false;
			this.windowsFormsHost.Child = null;
			this.chemPropertyBrowser = new ChromiumWebBrowser(PathConfig.ChemicalPro)
			{
				BackColor = System.Drawing.Color.FromArgb(238, 238, 238)
			};
			this.chemPropertyBrowser.JavascriptObjectRepository.Register("ChemicalPropertyJs", new ChemAttrObject(this), false, null);
			this.chemPropertyBrowser.FrameLoadEnd += Browser_FrameLoadEnd;
			this.chemPropertyBrowser.LoadError -= Browser_LoadError;
			this.chemPropertyBrowser.IsBrowserInitializedChanged += Browser_IsBrowserInitializedChanged;
			this.chemPropertyBrowser.MenuHandler = new ChemAttributeRightMenuHandler();
			this.chemPropertyBrowser.Dock = System.Windows.Forms.DockStyle.None;
			this.chemPropertyBrowser.Width = this.windowsFormsHost.Width.ToInt();
			this.chemPropertyBrowser.Height = this.windowsFormsHost.Height.ToInt();
			// These settings let pages loaded from file URLs read other local files and other
			// origins.
			BrowserSettings settings = new BrowserSettings(false)
			{
				FileAccessFromFileUrls = CefState.Enabled,
				UniversalAccessFromFileUrls = CefState.Enabled,
				WebSecurity = CefState.Enabled
			};
			this.chemPropertyBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
			this.chemPropertyBrowser.BrowserSettings = settings;
			this.windowsFormsHost.Child = this.chemPropertyBrowser;
			this.InitDefaultImage();
		}

		private void Browser_IsBrowserInitializedChanged(object sender, EventArgs e)
		{
			if (!this.chemPropertyBrowser.IsBrowserInitialized)
			{
				this.browserInitialized = false;
			}
			else
			{
				this.browserInitialized = true;
			}
		}

		/// <summary>
		/// Logs the failed URL, frame name, error code and text, blocks the calling thread for five
		/// seconds, then reloads while ignoring the cache.
		/// </summary>
		private void Browser_LoadError(object sender, LoadErrorEventArgs e)
		{
			KDLogger.Error("ChemAttrWindow", "Browser_LoadError", "ChemAttrWindowLoadException " + e.Browser.ToString() + Environment.NewLine);
			KDLogger.Error("ChemAttrWindow", "Browser_LoadError", string.Format("ErrorFailedUrl: {0}; {1} Name:{2}; ErrorCode:{3}; ErrorText: {4};", e.FailedUrl, Environment.NewLine, e.Frame.Name, e.ErrorCode, e.ErrorText));
			System.Threading.Thread.Sleep(5000);
			e.Browser.Reload(true);
		}

		public void GenChemAttr()
		{
			// An empty result clears both the chart file and the page.
			string json = KDPaletteUtil.ChemisAnalysis("");
			if (json.Length == 0)
			{
				this.InitDefaultImage();
				this.SetChemDataAndImage("", "", "", "", "");
				return;
			}
			KDChemAbundance chemAnalysisModel = JsonConvert.DeserializeObject<KDChemAbundance>(json);
			if (string.IsNullOrEmpty(chemAnalysisModel.formula))
			{
				this.InitDefaultImage();
				this.SetChemDataAndImage("", "", "", "", "");
				return;
			}
			string formula = chemAnalysisModel.formula;
			int value;
			// Appends a sentinel because ReCalcFormulaString only stores a run when the character
			// type changes. "C6H6" becomes "C6H6#", which flushes the last "6". "CH4O" becomes
			// "CH4O1", which flushes "O", and the trailing "1" is then dropped.
			if (!int.TryParse(formula[formula.Length - 1].ToString(), out value))
			{
				formula += "1";
			}
			else
			{
				formula += "#";
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(this.ReCalcFormulaString(formula));
			StringBuilder chargeSup = new StringBuilder();
			// Adds a superscript with radicals first, then charge. For example, radicalCount 2 and
			// charge -1 give <sup>2•-</sup>, and charge +2 alone gives <sup>2+</sup>.
			if (chemAnalysisModel.radicalCount > 0 || chemAnalysisModel.charge != 0)
			{
				chargeSup.Append("<sup>");
				if (chemAnalysisModel.radicalCount > 0)
				{
					if (chemAnalysisModel.radicalCount > 1)
					{
						chargeSup.Append(chemAnalysisModel.radicalCount);
					}
					chargeSup.Append("•");
				}
				if (chemAnalysisModel.charge != 0)
				{
					if (Math.Abs(chemAnalysisModel.charge) > 1)
					{
						chargeSup.Append(System.Math.Abs(chemAnalysisModel.charge));
					}
					if (chemAnalysisModel.charge > 0)
					{
						chargeSup.Append("+");
					}
					else
					{
						chargeSup.Append("-");
					}
				}
				chargeSup.Append("</sup>");
			}
			stringBuilder.Append(chargeSup);
			chemAnalysisModel.formula = stringBuilder.ToString();
			// Sorts by mz ascending, compared at 1e-6 resolution, so the bars run left to right in
			// mass order.
			chemAnalysisModel.mzPercent.Sort(delegate(GChemMzPercent a, GChemMzPercent b)
			{
				if ((long)(a.mz * 1e6) >= (long)(b.mz * 1e6))
				{
					return 1;
				}
				return -1;
			});
			int count = chemAnalysisModel.mzPercent.Count;
			// Centres the bars in the 180 px chart at 4 px spacing. For 7 peaks, halfCount = 3 and
			// startX = 90 - 12 = 78, so bars fall at 78, 82, … 102.
			int halfCount = count / 2;
			int barSpacing = 4;
			int startX = this.bitmapWidth / 2 - halfCount * barSpacing;
			// A chart failure is logged but does not stop the text data from being sent.
			try
			{
				this.GraphicsChem(chemAnalysisModel, count, startX, barSpacing);
			}
			catch (Exception ex)
			{
				KDLogger.RalteTecLogger.Error(ex, "记录化学属性 生成柱状图功能");
			}
			// Re-sorts by percent, descending, so the label list starts with the most abundant
			// peak.
			chemAnalysisModel.mzPercent.Sort(delegate(GChemMzPercent a, GChemMzPercent b)
			{
				if (!(a.percent * 1e6 > b.percent * 1e6))
				{
					return 1;
				}
				return -1;
			});
			List<string> peakLabels = new List<string>();
			for (int i = 0; i < chemAnalysisModel.mzPercent.Count; i++)
			{
				// Invariant culture keeps a dot as the decimal separator whatever the UI culture,
				// giving labels such as "78.05-(100.0%)".
				peakLabels.Add(chemAnalysisModel.mzPercent[i].mz.ToString(CultureInfo.InvariantCulture) + "-(" + chemAnalysisModel.mzPercent[i].percent.ToString("0.0", CultureInfo.InvariantCulture) + "%)");
			}
			// One "name,percent;" entry per element, with the percent given to eight decimals.
			StringBuilder elementPercents = new StringBuilder();
			foreach (GChemEleAnal current in chemAnalysisModel.eleAnal)
			{
				elementPercents.Append(current.eleName);
				elementPercents.Append(",");
				elementPercents.Append(current.percent.ToString("0.00000000", CultureInfo.InvariantCulture));
				elementPercents.Append(";");
			}
			try
			{
				if (this.browserInitialized)
				{
					this.SetChemDataAndImage(elementPercents.ToString(), string.Join(";", peakLabels), stringBuilder.ToString(), chemAnalysisModel.exactMass.ToString(CultureInfo.InvariantCulture), chemAnalysisModel.molWt.ToString(CultureInfo.InvariantCulture));
				}
			}
			catch (Exception ex)
			{
				KDLogger.RalteTecLogger.Error(ex, "记录化学属性 SetChemImageData 方法");
			}
		}

		/// <summary>
		/// Splits the formula into alternating runs of letters and digits. Each run is stored when
		/// the character type changes, and the final run is never stored. Letter runs become nowrap
		/// spans and counts above 1 become subscripts. Example: "CH4O1" gives parts CH, 4, O, which
		/// produce CH, a subscript 4 and O; because the letter H is not split from C, the subscript
		/// follows the whole run.
		/// </summary>
		private string ReCalcFormulaString(string formulaString)
		{
			StringBuilder stringBuilder = new StringBuilder();
			bool inDigits = false;
			List<string> parts = new List<string>();
			string elementRun = "";
			string digitRun = "";
			for (int i = 0; i < formulaString.Length; i++)
			{
				char c = formulaString[i];
				if (int.TryParse(c.ToString(), out _) || string.IsNullOrEmpty(c.ToString()))
				{
					if (!inDigits)
					{
						parts.Add(elementRun);
						elementRun = "";
					}
					digitRun += c.ToString();
					inDigits = true;
				}
				else
				{
					if (inDigits)
					{
						parts.Add(digitRun);
						digitRun = "";
						inDigits = false;
					}
					elementRun += c.ToString();
				}
			}
			for (int j = 0; j < parts.Count; j++)
			{
				string part = parts[j];
				// With a formula that starts with a letter, odd indices hold counts, and these get
				// an extra nowrap wrapper. A count of 1 leaves that wrapper empty.
				if (j % 2 != 0)
				{
					stringBuilder.Append("<span class='nowrap'>");
				}
				int count;
				if (!int.TryParse(part, out count))
				{
					stringBuilder.Append("<span class='nowrap'>");
					stringBuilder.Append(part);
					stringBuilder.Append("</span>");
				}
				else if (count > 1)
				{
					stringBuilder.Append("<sub>");
					stringBuilder.Append(count);
					stringBuilder.Append("</sub>");
				}
				if (j % 2 != 0)
				{
					stringBuilder.Append("</span>");
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Serialises the five values together with the chart file path, HTML-encodes the JSON and
		/// calls window.setData without waiting for a result. Calling it with the default empty
		/// strings clears the page.
		/// </summary>
		private void SetChemDataAndImage(string elemAnalData = "", string mzData = "", string formulaData = "", string exactMassData = "", string molWtData = "")
		{
			string code = JsonHelper.Serializer(new { 
				elemAnalData = elemAnalData, 
				mzData = mzData, 
				formulaData= formulaData,
				exactMassData= exactMassData,
				molWtData= molWtData,
				origin = PathConfig.ChemicalChart
			});

			chemPropertyBrowser.ExecuteScriptAsync("window.setData", new object[]
			{
				code.EncodeFaceHtml()
			});
		}

		/// <summary>
		/// Overwrites the chart file with a blank 180x100 image in the same grey as the browser
		/// background.
		/// </summary>
		private void InitDefaultImage()
		{
			Bitmap bitmap = new Bitmap(this.bitmapWidth, 100);
			System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
			SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(238, 238, 238));
			graphics.FillRectangle(brush, Rectangle.FromLTRB(0, 0, this.bitmapWidth, 100));
			bitmap.Save(PathConfig.ChemicalChart, System.Drawing.Imaging.ImageFormat.Bmp);
			bitmap.Dispose();
		}

		/// <summary>
		/// Draws one vertical bar per peak, rising from the baseline at y = 100 by the integer part
		/// of its percent; a 42.7 % peak spans y = 100 to 58. The height of 101 lets a 100 % bar
		/// reach row 0. totalLineCount must not exceed the number of mzPercent entries.
		/// </summary>
		public void GraphicsChem(KDChemAbundance gChemAbundance, int totalLineCount, int startX, int marginWidth)
		{
			Bitmap bitmap = new Bitmap(this.bitmapWidth, 101);
			System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
			SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(238, 238, 238));
			graphics.FillRectangle(brush, Rectangle.FromLTRB(0, 0, this.bitmapWidth, 101));
			for (int i = 0; i < totalLineCount; i++)
			{
				graphics.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point
				{
					X = startX + i * marginWidth,
					Y = 100
				}, new System.Drawing.Point
				{
					X = startX + i * marginWidth,
					Y = 100 - (int)gChemAbundance.mzPercent[i].percent
				});
			}
			graphics.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point
			{
				X = 0,
				Y = 100
			}, new System.Drawing.Point
			{
				X = this.bitmapWidth,
				Y = 100
			});
			bitmap.Save(PathConfig.ChemicalChart, System.Drawing.Imaging.ImageFormat.Bmp);
		}

		/// <summary>
		/// Hides rather than closes, so the browser is kept; CloseHandler is raised on every hide.
		/// </summary>
		public void HideWindow()
		{
			this.Hide();
			if (this.CloseHandler != null)
			{
				this.CloseHandler();
			}
		}

		private void BtnClose_Click(object sender, RoutedEventArgs e)
		{
			this.HideWindow();
		}

		public void ShowDevTool()
		{
			this.chemPropertyBrowser.ShowDevTools();
		}

		/// <summary>
		/// CefSharp runs bound-object calls off the UI thread, so the paste is marshalled onto the
		/// dispatcher. Decimals that do not parse fall back to 5.
		/// </summary>
		public void PastePropertyData(bool formula, bool exactMass, bool molWt, bool elemAnal, bool mzData, string decimals)
		{
			this.Dispatcher.Invoke(delegate
			{
				KDPaletteUtil.AddChemPropertyText(new ChemPropertyPasteConfig
				{
					EnableFormula = formula,
					EnableExactMass = exactMass,
					EnableMolWt = molWt,
					EnableElemAnal = elemAnal,
					EnableMz = mzData,
					DecimalCount = (int.TryParse(decimals, out var result) ? result : 5)
				}, "");
			});
		}

		/// <summary>
		/// Sends the current language's "ChemProperty" strings to the page as JSON.
		/// </summary>
		public void SetLanguage()
		{
			if (this.browserInitialized)
			{
				string code = Config.HtmlLanguageConfig.Language[ApplicationStatus.CurrentLanguagePage.LanguageShortCode]["ChemProperty"].ToJsonStr();
				chemPropertyBrowser.ExecuteScriptAsync("window.setLanguage", code);
			}
		}

		private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}
	}
	/// <summary>
	/// A plain pair of a mass-to-charge value and its percent.
	/// </summary>
	public class MzModel
	{
		public double mz
		{
			get;
			set;
		}

		public double percent
		{
			get;
			set;
		}
	}
	/// <summary>
	/// Registered in the page as "ChemicalPropertyJs"; its lowercase methods are what page scripts
	/// call, and each one forwards to the owning window.
	/// </summary>
	public class ChemAttrObject
	{
		private readonly ChemAttrWindow mainWindow = null;

		public ChemAttrObject(ChemAttrWindow mainWindow)
		{
			this.mainWindow = mainWindow;
		}

		public void showDevTool()
		{
			this.mainWindow.ShowDevTool();
		}

		public void pastePropertyData(bool formula, bool exactMass, bool molWt, bool elemAnal, bool mzData, string decimals)
		{
			this.mainWindow.PastePropertyData(formula, exactMass, molWt, elemAnal, mzData, decimals);
		}
	}
}
