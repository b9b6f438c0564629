/*
 * Pairs a country with a value and a short code. Country reads and writes under the JSON name
 * "Key".
 */
using Newtonsoft.Json;

namespace RalteTec.Model
{
	public class GlobalRoamingModel
	{
		public int Id { get; set; }

		[JsonProperty("Key")]
		public string Country { get; set; }

		public string Value { get; set; }

		public string ShortCode { get; set; }
	}
}
