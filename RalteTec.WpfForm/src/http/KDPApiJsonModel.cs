/*
 * Generic reply envelope; its lowercase property names match the JSON keys code, data and message.
 */
namespace RalteTec.WpfForm.http
{
    public class KDPApiJsonModel<T>
    {
        public int code { set; get; }

        public T data { set; get; }

        public string message { set; get; }
    }
}
