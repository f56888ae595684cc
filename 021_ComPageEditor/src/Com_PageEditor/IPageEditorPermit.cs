using System;
using Any.Model;
using Any.Engine;

namespace Com_PageEditor
{
    public interface IPageEditorPermit
    {
        Boolean Browse();
        Boolean Create();
        Boolean Modify();
        Boolean Delete();
    }
}
