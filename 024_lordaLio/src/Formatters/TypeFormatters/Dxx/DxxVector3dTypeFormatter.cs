/*
 * Writes a three-dimensional vector map entry as six text lines and reads it back: a key line and
 * a value line for each of X, Y and Z. The shared key carries a two-digit prefix for the scale
 * type: "12" for scalable, "13" for fixed size. The public EntryOut pulls the key, vector and
 * scale type from the map at PositionInMap and delegates to the internal overload. EntryIn starts
 * from the key line already held in currentReadLine and reads the remaining five lines. It
 * rebuilds the vector and adds it to the map under the key with prefix and component letter
 * removed.
 */
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Geometry;
using lordaLio.Tools;

namespace  lordaLio.Formatters.TypeFormatters.Dxx
{
	internal class DxxVector3dTypeFormatter : DxxTypeFormatter
	{
		public DxxVector3dTypeFormatter( HsbMap map, IFormatterEngine formatterEngine ) 
			: base( map, formatterEngine )
		{
		}


		/// <summary>
		/// Save a value
		/// </summary>
		public override void EntryOut() 
		{ 
			string key					= this.GetMap().KeyAt( this.PositionInMap );
			ScaleType scaleType;
			Vector3d val				= this.GetMap().GetVector3d( this.PositionInMap,out scaleType );

			EntryOut( key, val, scaleType );
		}


		/// <summary>
		/// Save a value
		/// </summary>
		internal void EntryOut( string key, Vector3d value, ScaleType scaleType) 
		{
			// A scale type other than FixedSize or Scalable leaves the key unprefixed.
			key = this.GetScaleTypeKey( key, scaleType );

			// For example, key "Origin" with a scalable vector writes "12OriginX", the formatted
			// X, "12OriginY", the formatted Y, "12OriginZ" and the formatted Z.
			string keyx			= key + "X";
			string keyy			= key + "Y";
			string keyz			= key + "Z";

			string valuex		= TypeFormatter.FormatValue( value.X );
			string valuey		= TypeFormatter.FormatValue( value.Y );
			string valuez		= TypeFormatter.FormatValue( value.Z );
			
			ListEntry retVal	= this.Engine.ListEntry;
			
			retVal.WriteLine( keyx );
			retVal.WriteLine( valuex );
			retVal.WriteLine( keyy );
			retVal.WriteLine( valuey );
			retVal.WriteLine( keyz );
			retVal.WriteLine( valuez );

		}


		private string GetScaleTypeKey( string key, ScaleType scaleType )
		{
			switch ( scaleType )
			{
				case ScaleType.FixedSize:
					key = "13" + key;
					break;
				case ScaleType.Scalable:
					key = "12" + key;
					break;
			}

			return key;
		}


		/// <summary>
		/// Build the value from the data given.
		/// </summary>
		public override bool EntryIn()
		{
			string keyx = this.currentReadLine;
			string valx, keyy, valy, keyz, valz;

			ListEntry retVal	= this.Engine.ListEntry;

			// Each of the five further lines must be present. If one is missing, the method stops
			// and returns false, and the lines already read are not put back.
			if ( keyx != null )
				if ( (valx = retVal.ReadLine()) != null )
					if ( (keyy = retVal.ReadLine()) != null )
						if ( (valy = retVal.ReadLine()) != null )
							if ( (keyz = retVal.ReadLine()) != null )
								if ( (valz = retVal.ReadLine()) != null )
								{

									string scaleCodeX	= StringFunctions.Left( keyx, 2 );
									string scaleCodeY	= StringFunctions.Left( keyy, 2 );
									string scaleCodeZ	= StringFunctions.Left( keyz, 2 );
									string comp1		= StringFunctions.Right( keyx, 1 ); // Comp = component: x, y or z
									string comp2		= StringFunctions.Right( keyy, 1 );
									string comp3		= StringFunctions.Right( keyz, 1 );

									// All three keys must share the same scale prefix and end in
									// X, Y and Z in that order; the letters are compared with
									// AreKeywordsEqual.
									if ( scaleCodeX == scaleCodeY 
										&& scaleCodeX == scaleCodeZ 
										&& AreKeywordsEqual( comp1, "X" ) 
										&& AreKeywordsEqual( comp2, "Y" ) 
										&& AreKeywordsEqual( comp3, "Z" ) )
									{
										if ( scaleCodeX == "12" || scaleCodeX == "13")
										{
											double x		= TypeFormatter.DoubleParse( valx, TypeFormatter.MapCultureInfo );
											double y		= TypeFormatter.DoubleParse( valy, TypeFormatter.MapCultureInfo );
											double z		= TypeFormatter.DoubleParse( valz, TypeFormatter.MapCultureInfo );

											Vector3d val	= new Vector3d( x, y, z );

											// This strips the two-character prefix and the final
											// component letter: "12OriginX" has length 9, so six
											// characters from index 2 give "Origin".
											string vectorId		= StringFunctions.Mid( keyx, 2, keyx.Length - 3 );
											ScaleType scaleType	= ScaleType.FixedSize;

											if ( scaleCodeX == "12" ) 
											{
												scaleType		= ScaleType.Scalable;
											} 
											else
											{
												scaleType		= ScaleType.FixedSize;
											}

											this.GetMap().Add( vectorId, val, scaleType );

											return true;
										}
									}
								}
	
			return false;
		}


		protected internal override bool IsMyCode( string key )
		{
            string keyCode		= StringFunctions.Left( key, 2 );

			// Any key starting with "12" or "13" is claimed, whatever follows the prefix.
			if ( keyCode == "12" || keyCode == "13" )
			{
				return true;
			}

			return false;
		}


		protected internal override bool SetValueAndKey( string key, string value )
		{
			// Vectors span six lines, so reading is done entirely in EntryIn and this two-line
			// entry point always reports no match.
			return false;
		}
	}
}
