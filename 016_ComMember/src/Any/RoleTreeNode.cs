/*
 * Holds one role as a serializable tree node, supplying the ID, ParentID and Sort values that
 * TreeBase declares as overridable, plus a name, description, bind string and count.
 */
using Any;

namespace Any{
   [System.Serializable]
   public class RoleTreeNode:TreeBase
   {
      #region 属性字段
      private long _ID;
      private string _Name;
      private string _Desc;
      private long _ParentID;
      private long _Priority;
      private string _Bind;
      private int _Count;
     
      public override long ID
      {
         set{ _ID=value;}
         get{return _ID;}
      }
      public string Name
      {
         set{ _Name=value;}
         get{return _Name;}
      }
      public string Desc
      {
         set{ _Desc=value;}
         get{return _Desc;}
      }
      public override long ParentID
      {
         set{ _ParentID=value;}
         get{return _ParentID;}
      }
      public override long Sort
      {
         // Sort reads and writes _Priority, so a node's priority and its Sort value are one stored
         // number.
         set{ _Priority=value;}
         get{return _Priority;}
      }
      public string Bind
      {
         set{ _Bind=value;}
         get{return _Bind;}
      }
      public int Count
      {
        set { _Count = value; }
        get { return _Count; }
      }
      #endregion

      /// <summary>
      /// Leaves every field at its default: zero for the numbers and null for the strings.
      /// </summary>
      public RoleTreeNode() {}
      
      /// <summary>
      /// Assigns through the properties, so priority lands in _Priority by way of Sort.
      /// </summary>
      public RoleTreeNode(
        long id,
        string name,
        string desc,
        long parentID,
        long priority,
        string bind,
        int count
      )
      {
        ID = id;
        Name = name;
        Desc = desc;
        ParentID = parentID;
        Sort = priority;
        Bind = bind;
        Count = count;
      }
   }
}
