/*
 * Holds one node of a JSON-serialized drawing model and makes copies of it that can be changed
 * without touching the source. Clone assigns the value fields and strings, rebuilds Point from its
 * coordinates, gives Propertys and BondList new lists, and copies Atom through Atom's own Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace RalteTec.Model
{
	[Serializable]
	public class KDNode : ICloneable
	{
		[JsonProperty("index")]
		public int Index { get; set; }

		[JsonProperty("layerIndex")]
		public int LayerIndex { get; set; }

		[JsonProperty("colorHex")]
		public string ColorHex { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("label")]
		public string Label { get; set; }

		[JsonProperty("hCount")]
		public int HCount { get; set; }

		[JsonProperty("html")]
		public string Html { get; set; }

		[JsonProperty("point")]
		public KPoint Point { get; set; }

		[JsonProperty("propertys")]
		public List<KDNodeProperty> Propertys { get; set; }

		/// <summary>
		/// Not serialized. It starts as an empty list, so cloning a node whose BondList was set to
		/// null still gives the clone an empty list, not null.
		/// </summary>
		[JsonIgnore]
		public List<KDBond> BondList { get; set; } = new List<KDBond>();


		[JsonIgnore]
		public GAtom Atom { get; set; }

		public object Clone()
		{
			KDNode kDNode = new KDNode
			{
				Index = Index,
				LayerIndex = LayerIndex,
				ColorHex = ColorHex,
				Type = Type,
				Label = Label,
				HCount = HCount,
				Html = Html,
				Atom = (GAtom)Atom?.Clone()
			};
			// A null Propertys stays null on the clone; otherwise the clone gets a new list built
			// from the array copy.
			if (Propertys != null)
			{
				KDNodeProperty[] propertyCopy = new KDNodeProperty[Propertys.Count];
				Propertys.CopyTo(propertyCopy);
				kDNode.Propertys = propertyCopy.ToList();
			}

			if (Point != null)
			{
				kDNode.Point = new KPoint
				{
					X = Point.X,
					Y = Point.Y,
					Z = Point.Z
				};
			}

			if (BondList != null)
			{
				// The clone gets its own list of the same bonds, so adding to or removing from
				// it leaves the original's BondList as it was.
				kDNode.BondList = new List<KDBond>(BondList);
			}

			return kDNode;
		}
	}
}
