/*
 * A grid position whose x and y are set by the constructor and can't be changed from outside this
 * class.
 */
namespace com.torvazo.domain.level.elements
{
	public class ElementInfo
	{
		public ElementInfo( int x, int y ) 
		{
			this.x = x;
			this.y = y;
		}
	
		public int x
		{
			get;
			private set;
		}		

		public int y
		{
			get;
			private set;
		}
	}
}
