/*
 * Holds one order-tree node as plain mutable data: ID, ParentID and Sort override TreeBase
 * members, while Name and Count are added here. The five-argument constructor sets every value
 * through the properties.
 */
namespace Com_MemberOrder
{
    using Any;
    using System;
    using System.Runtime.CompilerServices;

    [Serializable]
    public class OrdersTreeNode : TreeBase
    {
        private long _ID;
        private string _Name;
        private long _ParentID;
        /// <summary>
        /// Backs Sort; there is no Priority property, so priority is read and written only as Sort.
        /// </summary>
        private long _Priority;
        private int _Count;

        public OrdersTreeNode()
        {
        }

        public OrdersTreeNode(long id, string name, long parentID, long priority, int count)
        {
            this.ID = id;
            this.Name = name;
            this.ParentID = parentID;
            // Example: new OrdersTreeNode(5, "A", 0, 3, 12) gives ID 5, ParentID 0, Sort 3 and
            // Count 12.
            this.Sort = priority;
            this.Count = count;
        }

        public override long ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
            }
        }

        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }

        public override long ParentID
        {
            get
            {
                return this._ParentID;
            }
            set
            {
                this._ParentID = value;
            }
        }

        public override long Sort
        {
            get
            {
                return this._Priority;
            }
            set
            {
                this._Priority = value;
            }
        }

        /// <summary>
        /// Count is stored and returned as given, with no check on its value.
        /// </summary>
        public int Count
        {
            get
            {
                return this._Count;
            }
            set
            {
                this._Count = value;
            }
        }
    }
}
