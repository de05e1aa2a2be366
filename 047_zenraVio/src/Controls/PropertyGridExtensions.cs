/*
 * Reaches nonpublic members of a WinForms PropertyGrid through reflection to read the label column
 * width and to move the splitter.
 */
namespace zenraVio.Controls
{
	public static class PropertyGridExtensions
	{
		/// <summary>
		/// Invokes the grid's nonpublic GetPropertyGridView method with no arguments and returns
		/// the inner view object, or null for a null grid.
		/// </summary>
		private static object GetPropertyGridView( System.Windows.Forms.PropertyGrid propertyGrid )
		{
			if (propertyGrid == null)
			{
				return null;
			}
			return typeof( System.Windows.Forms.PropertyGrid ).GetMethod(
				"GetPropertyGridView",
				System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.NonPublic ).Invoke( propertyGrid, new object[ 0 ] );
		}

		/// <summary>
		/// Returns 0 when there is no view; otherwise it reads the view's nonpublic
		/// InternalLabelWidth property.
		/// </summary>
		public static int GetInternalLabelWidth( this System.Windows.Forms.PropertyGrid propertyGrid )
		{
			object objView = ( GetPropertyGridView( propertyGrid ) );
			if( objView == null )
			{
				return 0;
			}
			return ( int )objView.GetType().GetProperty(
				"InternalLabelWidth",
				System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.NonPublic ).GetValue( objView, new object[ 0 ] );
		}

		/// <summary>
		/// Does nothing when there is no view; otherwise it passes the x position to the view's
		/// nonpublic MoveSplitterTo method.
		/// </summary>
		public static void MoveSplitterTo( this System.Windows.Forms.PropertyGrid propertyGrid, int iXPos )
		{
			object objView = ( GetPropertyGridView( propertyGrid ) );
			if( objView == null )
			{
				return;
			}
			objView.GetType().GetMethod(
				"MoveSplitterTo",
				System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.NonPublic ).Invoke( objView, new object[] { iXPos } );
		}
	}
}
