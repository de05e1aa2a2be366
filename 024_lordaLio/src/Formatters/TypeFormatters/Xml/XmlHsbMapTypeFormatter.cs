/*
 * Writes nested HsbMaps as XML and rebuilds them when reading. The root becomes a "Hsb_Map"
 * element, and each child map becomes an element named by its type ("lst", "obj" or "tool") with
 * its key in "nm". Entries are written by the formatter that Engine.MapTypeFormatters holds for
 * their primitive type, so nested maps come back to this class. When reading, SetValueAndKey
 * switches the current map to each new child map, so later entries are added inside it.
 */
using System;
using System.Xml;

using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;

namespace lordaLio.Formatters.TypeFormatters.Xml
{
	/// <summary>
	/// Zusammenfassung für XmlHsbMapTypeFormatter.
	/// </summary>
	public class XmlHsbMapTypeFormatter : XmlTypeFormatter
	{

		public XmlHsbMapTypeFormatter(HsbMap map, XmlFormatterEngine formatterEngine)
			: base(map, formatterEngine)
		{ }


		public override void EntryOut()
		{
			string Key = GetMap().Key;
			//root map or empty map
			if (PositionInMap == -1)
			{

				Parent.XmlTextWriter.WriteStartElement(GetRootMapXmlTag);
				WriteChildElements(GetMap());
				Parent.XmlTextWriter.WriteEndElement();
			}
			else
			{
				// Before the key is written, its leading whitespace is trimmed, and a null or
				// empty key writes no "nm" attribute.
				Parent.XmlTextWriter.WriteStartElement(GetMapCode(GetMap().GetMap(PositionInMap).MapType));
				Key = GetMap().KeyAt(PositionInMap);
				if (Key != null && Key != "")
				{
					Key = Key.TrimStart();
					Parent.XmlTextWriter.WriteAttributeString("nm", Key);
				}
				WriteChildElements(GetMap().GetMap(PositionInMap));
				Parent.XmlTextWriter.WriteEndElement();
			}

		}

		protected void WriteChildElements(HsbMap map)
		{
			for (int i = 0; i < map.Count; i++)
			{
				// Formatters are shared. This one is pointed at this map and index i for a single
				// call, then given back the map it had before.
				ITypeFormatter typeFormatter = Engine.MapTypeFormatters[map.GetMapPrimitive(i)];
				HsbMap parentMap = typeFormatter.GetMap();
				typeFormatter.SetMap(map);
				typeFormatter.PositionInMap = i;
				typeFormatter.EntryOut();
				typeFormatter.SetMap(parentMap);
			}
		}

		public override bool EntryIn()
		{
			// apparently the XmlTextReader doesn't respect the WhiteSpaceHandling.None setting
			while (Parent.XmlTextReader.NodeType == XmlNodeType.Whitespace)
				Parent.XmlTextReader.Read();
			// A LineNumber of 0 is treated as the start of the document, and there the root
			// "Hsb_Map" start tag is consumed first.
			if (Parent.XmlTextReader.LineNumber == 0) Parent.XmlTextReader.ReadStartElement(GetRootMapXmlTag);
			string Key = "";
			MapType type;
			if (IsMyCode(Parent.XmlTextReader.Name, out type))
			{
				Key = Parent.XmlTextReader.GetAttribute("nm");
				// An empty element such as <lst nm="a"/> has no children, so its map is added at
				// once and the current map stays unchanged.
				if (Parent.XmlTextReader.IsEmptyElement)
					GetMap().Add(Key, new HsbMap(type));
				else
				{
					if (Key == null) Key = "";
					SetValueAndKey(Key, GetMapCode(type));
				}
			}
			return true;

		}

		public string GetMapCode(MapType type)
		{
			switch (type)
			{
				case MapType.List:
					return 	"lst";
				case MapType.Object:
					return 	"obj";
				case MapType.Tool:
					return 	"tool";
				default:
					throw new ArgumentException("Unknown Map Type");
					
			}
		}

		public bool IsMyCode(string  key, out MapType type)
		{
			type = MapType.List;
			switch (key.ToLower())
			{
				case "lst":
					return true;
				case "obj":
					type = MapType.Object;
					return true;
				case "tool":
					type = MapType.Tool;
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// child maps are grouped in different xml tags depending on their sub type 
		/// (type is not indicated in the <zmap> tag but is directly indicated as the tag).
		/// </summary>
		protected string GetChildMapXmlTag
		{
			get{ throw new NotImplementedException("A map can have multiple xml Tags depending on its type.");}
		}

		public string GetRootMapXmlTag
		{
			get { return "Hsb_Map"; }
		}

		/// <summary>
		/// Unlike the overload with an out parameter, this also accepts the root tag,
		/// case-insensitively.
		/// </summary>
		protected internal override bool IsMyCode(string key)
		{
			key = key.ToLower();
			return (key == GetRootMapXmlTag.ToLower() || key =="lst" || key == "obj" || key == "tool");
		}


		protected internal override bool SetValueAndKey(string key, string value)
		{
			//get the map type first
			MapType type;
			// value is the element name produced by GetMapCode, so this recovers the MapType.
			// Afterwards the reader moves past the start tag.
			IsMyCode(value, out type);
			HsbMap entryMap = new HsbMap(type);
			GetMap().Add(key, entryMap);
			SetMap(entryMap);
			Parent.XmlTextReader.Read();
			return true;
		}


		public override string GetXmlTypeFormatterXmlTag
		{
			// Map elements have no single tag; writing uses GetMapCode and GetRootMapXmlTag
			// instead.
			get { throw new NotSupportedException("Use Get ChildMapXmlTag or GetRootMapXmlTag."); }
		}
	}
}
