/*
 * Adds an integer hidden flag and a Childs list to the name and JS command held by
 * ChannelNodeBase.
 */
using System;
namespace Any.Model
{
	/// <summary>
	/// 频道节点
	/// </summary>
	[Serializable()]
	public class ChannelNode : ChannelNodeBase
	{
		private int _IsHidden;
		/// <summary>
		/// 是否隐藏
		/// </summary>
		public virtual int IsHidden
		{
			get { return _IsHidden; }
			set 
			{
				_IsHidden=value;
			}
		}

		private SubChannelList _Childs;
		/// <summary>
		/// 子节点
		/// </summary>
		public SubChannelList Childs
		{
			get { return _Childs; }
			set { _Childs=value;}
		}
		public ChannelNode() { }
		/// <summary>
		/// A channel without sub-channels.
		/// </summary>
		public ChannelNode(string name, string jsCommand) : this(name, jsCommand, null) { }
		public ChannelNode(string name, string jsCommand, int isHidden) : this(name, jsCommand, isHidden, null) { }
		/// <summary>
		/// Every constructor except the parameterless one ends here and in base(name, jsCommand).
		/// For example, ChannelNode("a", "b", 1) goes through the four-argument overload, which
		/// first arrives here with Childs null and only afterwards sets IsHidden to 1. The
		/// two-argument form passes a literal null, which can only bind to this overload, not the
		/// int one.
		/// </summary>
		public ChannelNode(string name, string jsCommand, SubChannelList childs):base(name, jsCommand) {
			this.Childs = childs;
		}
		public ChannelNode(string name, string jsCommand, int isHidden, SubChannelList childs):this(name, jsCommand, childs) {
			this.IsHidden = isHidden;
		}
	}
}
