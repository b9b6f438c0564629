/*
 * Defines the bond style values and the bond record exchanged as JSON. In JSON a bond names its
 * end nodes only by index. It also holds direct node references, which JSON ignores, so they are
 * null after deserializing until something sets them.
 */
using System;
using Newtonsoft.Json;

namespace RalteTec.Model
{
	/// <summary>
	/// Values start at 1, so default(KDBondStyle) is 0 and matches no name. The aliases share
	/// values with the first three styles, so ToString on those values may return either name.
	/// </summary>
	public enum KDBondStyle
	{
		G_SINGLE_BOND = 1,
		G_DOUBLE_BOND = 2,
		G_TRIPLE_BOND = 3,
		G_DASHED_DOUBLE_BOND = 4,
		G_SINGLE_DOUBLE_BOND = 5,
		G_SINGLE_AROMATIC_BOND = 6,
		G_DOUBLE_AROMATIC_BOND = 7,
		G_ANY_BOND = 8,
		G_COORDINATE_BOND = 9,
		G_DASHED_BOND = 10,
		G_WEDGED_BOND = 11,
		G_BOLD_BOND = 12,
		G_HASHED_WEDGED_BOND = 13,
		G_HASHED_BOND = 14,
		G_HOLLOW_WEDGED_BOND = 15,
		G_DOUBLE_EITHER_BOND = 16,
		G_BOLD_DOUBLE_BOND = 17,
		G_HYDROGEN_BOND = 18,
		G_ION_BOND = 19,
		G_WAVY_BOND = 20,
		G_DATIVE_BOND = 21,

		// Short names the keyboard shortcuts use
		Single = G_SINGLE_BOND, Double = G_DOUBLE_BOND, Triple = G_TRIPLE_BOND
	}

	[Serializable]
	public class KDBond : ICloneable
	{
		[JsonProperty("index")]
		public int Index { get; set; }

		[JsonProperty("layerIndex")]
		public int LayerIndex { get; set; }

		[JsonProperty("colorHex")]
		public string ColorHex { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("align")]
		public int Align { get; set; }

		/// <summary>
		/// Only this index, under "startNode", is serialized. StartNode itself is not written.
		/// </summary>
		[JsonProperty("startNode")]
		public int StartNodeIndex { get; set; }

		[JsonProperty("endNode")]
		public int EndNodeIndex { get; set; }

		[JsonIgnore]
		public KDNode StartNode { get; set; }

		[JsonIgnore]
		public KDNode EndNode { get; set; }

		/// <summary>
		/// Copies field by field but keeps the same StartNode and EndNode objects, so a cloned bond
		/// still points at the original nodes.
		/// </summary>
		public object Clone()
		{
			return new KDBond
			{
				Index = Index,
				LayerIndex = LayerIndex,
				ColorHex = ColorHex,
				Type = Type,
				Align = Align,
				StartNodeIndex = StartNodeIndex,
				EndNodeIndex = EndNodeIndex,
				StartNode = StartNode,
				EndNode = EndNode
			};
		}
	}
}
