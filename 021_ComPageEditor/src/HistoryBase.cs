using System.Collections.Generic;

namespace Any.Cache.Histroy
{
    /// <summary>
    /// An undo history of text snapshots. The cursor stands on the snapshot in force: undo moves
    /// it back, redo forward, and a new snapshot drops the ones after the cursor.
    /// </summary>
    public class HistoryBase
    {
        private readonly List<string> _Photos = new List<string>();
        private int _Index = -1;

        public int Count
        {
            get { return _Photos.Count; }
        }

        /// <summary>
        /// Whether there is nothing to undo: the cursor is on the first snapshot, or there is none.
        /// </summary>
        public bool IsHead
        {
            get { return _Index <= 0; }
        }

        /// <summary>
        /// Whether there is nothing to redo: the cursor is on the last snapshot, or there is none.
        /// </summary>
        public bool IsFoot
        {
            get { return _Index >= _Photos.Count - 1; }
        }

        /// <summary>
        /// Records a snapshot after the cursor and moves the cursor onto it. The label says what
        /// the snapshot is of; the history does not keep it.
        /// </summary>
        public void PhotoHisory(string photo, object label)
        {
            _Photos.RemoveRange(_Index + 1, _Photos.Count - _Index - 1);
            _Photos.Add(photo);
            _Index = _Photos.Count - 1;
        }

        /// <summary>
        /// Moves the cursor back one snapshot and returns it; null at the head.
        /// </summary>
        public string BackHistory()
        {
            if (IsHead)
            {
                return null;
            }
            _Index--;
            return _Photos[_Index];
        }

        /// <summary>
        /// Moves the cursor forward one snapshot and returns it; null at the foot.
        /// </summary>
        public string ForwardHistory()
        {
            if (IsFoot)
            {
                return null;
            }
            _Index++;
            return _Photos[_Index];
        }

        public void Clear()
        {
            _Photos.Clear();
            _Index = -1;
        }
    }
}
