using System;
using System.Collections.Generic;

namespace Com_WebStage
{
    /// <summary>
    /// A page of the template list as the template server sends it (JSON array of templates).
    /// </summary>
    [Serializable]
    public class TemplateList : List<TemplateNode>
    {
    }
}
