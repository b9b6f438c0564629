/*
 * Holds a whole serialized model (its nodes, bonds, and lists of text, sup and shape strings) plus
 * layout values kept out of JSON, and builds copies whose collections are new. Clone first assigns
 * the scalar and layout fields. It then fills fresh lists, cloning each node and each bond through
 * their own Clone methods. The strings are copied as they are; being immutable, they can safely be
 * shared.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalteTec.Model
{
	[Serializable]
	public class ThreeDJsonModel : ICloneable
	{
		[JsonProperty("type")]
		public int Type { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("version")]
		public string Version { get; set; }

		[JsonProperty("build")]
		public string Build { get; set; }

		[JsonProperty("device")]
		public string Device { get; set; }

		[JsonProperty("format")]
		public string Format { get; set; }

		[JsonProperty("recognition")]
		public bool Recognition { get; set; }

		[JsonProperty("nodes")]
		public List<KDNode> Nodes { get; set; }

		[JsonProperty("bonds")]
		public List<KDBond> Bonds { get; set; }

		[JsonProperty("texts")]
		public List<string> Texts { get; set; }

		[JsonProperty("sups")]
		public List<string> Sups { get; set; }

		[JsonProperty("shapes")]
		public List<string> Shapes { get; set; }

		/// <summary>
		/// The X_ layout fields are neither written to nor read from JSON, yet Clone still carries
		/// them over to the copy.
		/// </summary>
		[JsonIgnore]
		public float X_Left { get; set; }

		[JsonIgnore]
		public float X_Center { get; set; }

		[JsonIgnore]
		public float X_Right { get; set; }

		[JsonIgnore]
		public float X_Offset { get; set; }

		public object Clone()
		{
			ThreeDJsonModel threeDJsonModel = new ThreeDJsonModel
			{
				Type = Type,
				Name = Name,
				Version = Version,
				Build = Build,
				Device = Device,
				Format = Format,
				Recognition = Recognition,
				X_Left = X_Left,
				X_Center = X_Center,
				X_Right = X_Right,
				X_Offset = X_Offset
			};
			// Each collection on the clone is a new list even when the source's is null. So a
			// model cloned from one with no nodes serializes "nodes" as an empty array rather than
			// null.
			threeDJsonModel.Nodes = new List<KDNode>();
			if (Nodes != null)
			{
				foreach (KDNode node in Nodes)
				{
					// Each node is cloned on its own.
					threeDJsonModel.Nodes.Add((KDNode)node.Clone());
				}
			}

			threeDJsonModel.Bonds = new List<KDBond>();
			if (Bonds != null)
			{
				foreach (KDBond bond in Bonds)
				{
					threeDJsonModel.Bonds.Add((KDBond)bond.Clone());
				}
			}

			threeDJsonModel.Texts = new List<string>();
			if (Texts != null)
			{
				foreach (string text in Texts)
				{
					threeDJsonModel.Texts.Add(text);
				}
			}

			threeDJsonModel.Sups = new List<string>();
			if (Sups != null)
			{
				foreach (string sup in Sups)
				{
					threeDJsonModel.Sups.Add(sup);
				}
			}

			threeDJsonModel.Shapes = new List<string>();
			if (Shapes != null)
			{
				foreach (string shape in Shapes)
				{
					threeDJsonModel.Shapes.Add(shape);
				}
			}

			return threeDJsonModel;
		}
	}
}
