/*
 * A 3D coordinate with float components, serialized as lowercase x, y and z. It is a class, so
 * copies share state unless a new instance is built.
 */
using System;
using Newtonsoft.Json;

namespace RalteTec.Model
{
	[Serializable]
	public class KPoint
	{
		[JsonProperty("x")]
		public float X { get; set; }

		[JsonProperty("y")]
		public float Y { get; set; }

		[JsonProperty("z")]
		public float Z { get; set; }
	}
}
