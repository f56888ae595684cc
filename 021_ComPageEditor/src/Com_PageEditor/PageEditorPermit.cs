namespace Com_PageEditor
{
    /// <summary>
    /// The page editor's permit. Its answers stand behind the permission proxy, which lets a call
    /// through only when the signed-in user's role holds the right.
    /// </summary>
    public class PageEditorPermit : IPageEditorPermit
    {
        public bool Browse()
        {
            return true;
        }

        public bool Create()
        {
            return true;
        }

        public bool Modify()
        {
            return true;
        }

        public bool Delete()
        {
            return true;
        }
    }
}
