/*
 * Writes and reads nested HsbMaps as blocks framed by keyword lines. EntryOut(HsbMap) writes an
 * opening keyword (START, OBJECT or TOOL) and the map key. Each entry is then handed to the
 * formatter that Engine.MapTypeFormatters registers for its primitive type, with that formatter
 * pointed at this map for the call. The block closes with END followed by the key for lists or the
 * keyword for other map types. On read, EntryIn takes a MapType from currentReadLine, creates a
 * sub-map when the line matches, adds it to the current map and pushes it on CallStack. IsMapEnd
 * recognises the closing line, and ClearStack resets the read state.
 */
namespace lordaLio.Formatters.TypeFormatters.Dxx
{
  using System;
  using System.Collections.Generic;
  using lordaLio.Collections;
  using lordaLio.Formatters.FormatterEngine;

  public class DxxHsbMapTypeFormatter : DxxTypeFormatter
  {
    /// <summary>
    /// This class pushes onto CallStack but never creates it, so it must be assigned before EntryIn
    /// or MapObjectEntryIn runs; ClearStack tolerates null.
    /// </summary>
    protected internal Stack<HsbMap> CallStack;
    private MapType                  typeOfMapToAdd;

    public DxxHsbMapTypeFormatter( HsbMap map, IFormatterEngine formatterEngine )
      : base( map, formatterEngine )
    { }

    /// Write a HsbMap entry.
    public override void EntryOut()
    {
      HsbMap mapToReadFrom = null;
      // PositionInMap -1 writes the formatter's own map as a whole; any other value writes the
      // sub-map stored at that position.
      if ( PositionInMap == -1 )
      {
        mapToReadFrom = GetMap();
      }
      else
      {
        mapToReadFrom = GetMap().GetMap( PositionInMap );
      }
      EntryOut( mapToReadFrom );
    }

    public void EntryOut( HsbMap map )
    {
      string mapKey = map.Key;
      MapType mapType = map.MapType;
      // A null or empty key suppresses both framing pairs, so only the entries themselves are
      // written.
      if ( mapKey != null && mapKey != "" )
      {
        Engine.ListEntry.WriteLine( GetMapKeyword( mapKey, mapType ) );
        Engine.ListEntry.WriteLine( mapKey );
      }

      for ( int i = 0; i < map.Count; i++ )
      {
        TypeFormatter DxxFormatter =
          Engine.MapTypeFormatters[ map.GetMapPrimitive( i ) ] as TypeFormatter;
        // The registered formatter instances are shared, so saving and restoring their map lets
        // the same instance be reused at every nesting level.
        HsbMap oldMap = DxxFormatter.GetMap();
        DxxFormatter.SetMap( map );
        DxxFormatter.PositionInMap = i;
        DxxFormatter.EntryOut();
        DxxFormatter.SetMap( oldMap );
      }

      if ( mapKey != null && mapKey != "" )
      {
        Engine.ListEntry.WriteLine( "END" );
        // Example: a list keyed "Rows" closes with "END" then "Rows"; an object closes with "END"
        // then "OBJECT".
        Engine.ListEntry.WriteLine( GetMapTypeKey( mapKey, mapType ) );
      }
    }

    private string GetMapKeyword( string mapKey, MapType MapType )
    {
      switch( MapType )
      {
        case MapType.List:
          return "START";
        case MapType.Object:
          return "OBJECT";
        case MapType.Tool:
          return "TOOL";
      }

      // Any MapType other than List, Object or Tool throws here, and GetMapTypeKey and IsMapEnd
      // throw for such maps as well.
      throw new ArgumentException();
    }

    private string GetMapTypeKey( string mapKey, MapType MapType )
    {
      if ( MapType == MapType.List )
      {
        return mapKey;
      }

      return GetMapKeyword( mapKey, MapType );
    }

    public bool IsMapEnd( HsbMap map, string currentLine )
    {
      // The line is compared with the expected closing token, the map key for lists or the keyword
      // otherwise, through HsbMapEntry.AreKeysEqual.
      return HsbMapEntry.AreKeysEqual( currentLine, GetMapTypeKey( map.Key, map.MapType ) );
    }

    internal MapType TypeOfMapToAdd { get => typeOfMapToAdd; set => typeOfMapToAdd = value; }

    /// Entry In.
    public override bool EntryIn()
    {
      if ( AddSubMap( GetMapType( currentReadLine ) ) )
      {
        return true;
      }
      return false;
    }

    private bool AddSubMap( MapType mapType )
    {
      string key = "";
      HsbMap map = GetMap();

      if ( !( Engine is DxxFormatterEngine ) )
      {
        throw new Exception( "Unexpected formatter" );
      }

      // key is still "" here, but GetMapKeyword ignores its key argument, so only mapType decides
      // the expected keyword; since GetMapType maps any unrecognised line to List, such a line is
      // compared against "START".
      if ( AreKeywordsEqual( currentReadLine, GetMapKeyword( key, mapType ) ) )
      {
        // The sub-map's key is taken from the line after the keyword; if that line is null,
        // nothing is pushed or added.
        if ( ( key = afterCurrentReadLine ) != null )
        {
          HsbMap subMap = new HsbMap( key, mapType );
          CallStack.Push( subMap );
          map.Add( key, subMap );
          return true;
        }
      }

      return false;
    }

    protected internal override bool IsMyCode( string key )
    {
      return false;
    }

    protected internal override bool SetValueAndKey( string key, string value )
    {
      return false;
    }

    public virtual bool AddObjectFromMap( HsbMap parentMap, HsbMap map, string key )
    {
      return false;
    }

    /// Singular version of Start Stop formatter for reading in a Dxx object. This version
    /// creates a map for the object. This map object needs to be added by an extension of
    /// this method and added to a map. You should also remove the map from the call stack as
    /// this formatter creates it.
    protected bool MapObjectEntryIn( string dxxKeyword )
    {
      HsbMap map = GetMap();
      string afterReadLine = afterCurrentReadLine;
      // Unlike AddSubMap, the sub-map is built with the one-argument constructor, so no MapType is
      // passed to it.
      if ( currentReadLine == "START" && AreKeywordsEqual( afterReadLine, dxxKeyword ) )
      {
        HsbMap subMap = new HsbMap( afterReadLine );
        CallStack.Push( subMap );
        return true;
      }
      return false;
    }

    private MapType GetMapType( string key )
    {
      if ( key == "OBJECT" )
      {
        return MapType.Object;
      }
      if ( key == "TOOL" )
      {
        return MapType.Tool;
      }
      return MapType.List;
    }

    /// Clears the call stack for this formatter.
    public void ClearStack()
    {
      if ( CallStack != null )
      {
        CallStack.Clear();
      }
      // Both read lines are cleared so that a keyword left over from an earlier read cannot match
      // at the start of the next one.
      afterCurrentReadLine = "";
      currentReadLine = "";
    }
  }
}
