/*
 * Implements IStyleEditorPermit so that each of the four checks always returns true, regardless of
 * caller or state.
 */
using Any.Engine;
namespace Com_StyleEditor
{
	public class StyleEditorPermit:IStyleEditorPermit
	{
		public StyleEditorPermit()
		{
		}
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
