/*
 * Declares a permission contract of four yes/no checks, for browsing, creating, modifying and
 * deleting, plus an implementation whose checks return true with no conditions.
 */
namespace Com_CatalogEditor
{
    public interface ICatalogEditorPermit
    {
        bool Browse();
        bool Create();
        bool Modify();
        bool Delete();
    }

    public class CatalogEditorPermit : ICatalogEditorPermit
    {
        public CatalogEditorPermit() { }

        public bool Browse() { return true; }
        public bool Create() { return true; }
        public bool Modify() { return true; }
        public bool Delete() { return true; }
    }
}
