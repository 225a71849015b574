namespace DalveZa
{
    /// <summary>
    /// The shape of update.xml: the offered version and the files to replace, as
    /// "download,target-" pairs.
    /// </summary>
    public class configuration
    {
        public string version;
        public string files;
    }
}
