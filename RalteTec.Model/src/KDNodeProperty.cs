/*
 * One property attached to a node, serialized to JSON with its own position. Clone copies every
 * field and rebuilds the point.
 */
using System;
using Newtonsoft.Json;

namespace RalteTec.Model
{
	[Serializable]
	public class KDNodeProperty : ICloneable
	{
		[JsonProperty("index")]
		public int Index { get; set; }

		[JsonProperty("type")]
		public int Type { get; set; }

		[JsonProperty("aIndex")]
		public int AIndex { get; set; }

		[JsonProperty("angle")]
		public float Angle { get; set; }

		[JsonProperty("chg")]
		public int CHG { get; set; }

		[JsonProperty("point")]
		public KPoint Point { get; set; }

		public object Clone()
		{
			return new KDNodeProperty
			{
				Index = Index,
				Type = Type,
				AIndex = AIndex,
				Angle = Angle,
				CHG = CHG,
				Point = new KPoint
				{
					X = Point.X,
					Y = Point.Y,
					Z = Point.Z
				}
			};
		}
	}
}
