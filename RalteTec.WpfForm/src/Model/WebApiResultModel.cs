/*
 * A generic API result envelope with a status, message and type, one item of T, a second payload
 * of L, and paging counts.
 */
namespace RalteTec.WpfForm.Model
{
    public class WebApiResultModel<T, L>
    {
        public bool IsOK { get; set; }
        public string Info { get; set; }
        public T Data { get; set; }
        public L Datas { get; set; }
        public string Type { get; set; }
        public int PageCount { get; set; }
        public int TotalCount { get; set; }
    }
}
