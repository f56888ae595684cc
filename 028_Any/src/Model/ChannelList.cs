using System;
using System.Collections.Generic;
namespace Any.Model
{
	/// <summary>
	/// 频道列表
	/// </summary>
	[Serializable()]
	public class ChannelList:List<ChannelNode> { }
}
