/*
 * Holds one chemical element's properties for lookup and display, with names in several languages.
 * Valences are stored as a comma-separated string and parsed on demand. Clone returns a shallow
 * copy.
 */
using System;
using System.Collections.Generic;

namespace RalteTec.Model
{
	[Serializable]
	public class GAtom : ICloneable
	{
		public int Rowid { get; set; }

		public int Index { get; set; }

		public string Name { get; set; } = "";

		public string NameZh { get; set; } = "";

		public string NameEn { get; set; } = "";

		public float Weight { get; set; }

		public string Abundances { get; set; }

		public string Valences { get; set; }

		public float MeltingPoint { get; set; }

		public float BoilingPoint { get; set; }

		public float Density { get; set; }

		public float Electronegativity { get; set; }

		public float IonizationPotential { get; set; }

		public float Radius { get; set; }

		public string ColorHex { get; set; }

		public bool IsCollect { get; set; }

		public int EleLevel { get; set; }

		public int OutmostElectrons { get; set; }

		public int GroupCode { get; set; }

		/// <summary>
		/// Parses Valences such as "2,4,6" into {2, 4, 6}. Empty pieces are dropped, and a
		/// non-numeric piece throws FormatException. Null or empty text returns null, not an empty
		/// array.
		/// </summary>
		public virtual int[] getValences()
		{
			if (!string.IsNullOrEmpty(Valences))
			{
				string[] valenceTexts = Valences.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
				int[] valences = new int[valenceTexts.Length];
				for (int i = 0; i < valenceTexts.Length; i++)
				{
					valences[i] = Convert.ToInt32(valenceTexts[i]);
				}

				return valences;
			}

			return null;
		}

		/// <summary>
		/// True when Index appears in HLimits. The index is compared as text, so the list must hold
		/// plain decimal strings.
		/// </summary>
		public virtual bool HPre
		{
			get
			{
				return HLimits.Contains(Index.ToString() ?? "");
			}
		}

		private static readonly List<string> HLimits = new List<string>
		{
			"8",
			"9",
			"10",
			"16",
			"17",
			"18",
			"34",
			"35",
			"36",
			"52",
			"53",
			"54",
			"84",
			"85",
			"86"
		};

		/// <summary>
		/// MemberwiseClone copies every property. All of them are value types or strings, so the
		/// copy shares nothing mutable.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
