using System.Collections;
using Newtonsoft.Json;

namespace TalleFen
{
    /// <summary>
    /// How carbon labels are shown. The numbering is the engine's style code.
    /// </summary>
    public enum GCShowStyle
    {
        Normal = 0,
        All = 1,
        Hidden = 2,
        Last = 3,
    }

    /// <summary>
    /// Whether stereo centres can be shown (RS), are shown and can be closed (RSClosed), or neither.
    /// </summary>
    public enum ChirlityAvailable
    {
        RS = 0,
        RSClosed = 1,
        None = 2,
    }

    public class KDConfigValue
    {
        public GCShowStyle CShowStyle { get; set; }
        public bool NormalColor { get; set; }
    }

    /// <summary>
    /// One mouse event for the engine, in canvas coordinates.
    /// </summary>
    public class CLRKDEventArgs
    {
        public float X { get; private set; }
        public float Y { get; private set; }
        public ActionStatus Status { get; set; }
        public bool Shift { get; set; }
        public bool Ctrl { get; set; }
        public bool Alt { get; set; }

        public void SetRLocation(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// The drawing settings of a palette, exchanged with the engine as JSON. Lengths are strings
    /// in cm; DocumentType is a KDFormatType.
    /// </summary>
    public class GFormatValue
    {
        [JsonProperty("documentType")] public int DocumentType { get; set; }
        [JsonProperty("fixedLength")] public string FixedLength { get; set; }
        [JsonProperty("spacing")] public string Spacing { get; set; }
        [JsonProperty("lineWidth")] public string LineWidth { get; set; }
        [JsonProperty("boldWidth")] public string BoldWidth { get; set; }
        [JsonProperty("marginWidth")] public string MarginWidth { get; set; }
        [JsonProperty("hashSpacing")] public string HashSpacing { get; set; }
        [JsonProperty("chainsAngle")] public int ChainsAngle { get; set; }
        [JsonProperty("atomFontName")] public string AtomFontName { get; set; }
        [JsonProperty("atomFontStyle")] public int AtomFontStyle { get; set; }
        [JsonProperty("atomFontSize")] public int AtomFontSize { get; set; }
        [JsonProperty("textFontName")] public string TextFontName { get; set; }
        [JsonProperty("textFontStyle")] public int TextFontStyle { get; set; }
        [JsonProperty("textFontSize")] public int TextFontSize { get; set; }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// A timed engine job: after TimeSecond the UI reports it back through OnThreadEnd.
    /// </summary>
    public unsafe class KDThreadModel
    {
        internal readonly int Id;

        public KDThreadModel(KDModel.KDThreadModel* model)
        {
            Id = model->Id;
            ThreadId = model->Id.ToString();
            TimeSecond = model->Seconds;
        }

        public string ThreadId { get; }
        public double TimeSecond { get; }
    }

    /// <summary>
    /// The result of drawing a document on an image palette: its elements (KDOptionCLR) and frame.
    /// </summary>
    public class KDImageResult
    {
        public ArrayList Options { get; set; }
        public KDSDKRect Frame { get; set; }
    }
}
