namespace RalteTec.WpfForm.CoreDataLibImpl
{
    /// <summary>
    /// The result of a KDDataLibUtil call: Code 0 means success; the converted data is in Content
    /// (file text), KDJson (the engine's document) or Smiles.
    /// </summary>
    public class KDDataJsonModel
    {
        public int Code { get; set; }
        public string Content { get; set; }
        public string KDJson { get; set; }
        public string Smiles { get; set; }
    }
}
