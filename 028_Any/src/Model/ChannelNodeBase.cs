/*
 * Plain holder for a channel's Name and JsCommand, with virtual properties that store any value,
 * null included. The two-argument constructor sets both through those setters.
 */
using System;
namespace Any.Model
{
	/// <summary>
	/// 频道节点基类
	/// </summary>
	[Serializable()]
	public class ChannelNodeBase
	{
		private string _Name;
		/// <summary>
		/// 名称
		/// </summary>
		public virtual string Name
		{
			get { return _Name; }
			set 
			{
				_Name=value;
			}
		}

		private string _JsCommand;
		/// <summary>
		/// Js命令
		/// </summary>
		public virtual string JsCommand
		{
			get { return _JsCommand; }
			set 
			{
				_JsCommand=value;
			}
		}
		public ChannelNodeBase() { }
		public ChannelNodeBase(string name, string jsCommand) {
			this.Name = name;
			this.JsCommand = jsCommand;
		}
	}
}
