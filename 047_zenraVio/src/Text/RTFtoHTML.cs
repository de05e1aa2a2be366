/*
 * Converts RTF into an HTML fragment by loading it into a hidden RichTextBox and walking its plain
 * text one character at a time. Before the walk, SetImage decodes each embedded picture from its
 * hex data, saves it as a JPEG in a temp folder and uploads it over FTP. It then writes an IMG tag
 * pointing at the HTTP location back into the RTF as ordinary text. The walk emits span or
 * paragraph tags whenever the selected character's color, font or alignment differs from the
 * previous one. Afterwards, newlines, angle-bracketed http links and underlined runs are rewritten
 * as HTML.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;
using zenraVio.Settings;
using zenraVio.Text;
namespace zenraVio.Text
{
	public class RTFtoHTML	
	{
		/// <summary>
		/// Holds the document during conversion. SetImage rewrites its Rtf and GetHtml moves its
		/// selection, so both change this one control.
		/// </summary>
		private RichTextBox m_rtfSource = new RichTextBox(); 				
				
		public string RTF 
		{
			get{return m_rtfSource.Rtf;}
			set{m_rtfSource.Rtf = value;}
		}
		public RichTextBox RTB 
		{
			get{return m_rtfSource;}
			set{m_rtfSource = value;}
		}

		private static RTFtoHTML m_Instance;		
		/// <summary>
		/// Built once here, so every call through Instance shares one converter and one
		/// RichTextBox.
		/// </summary>
		static RTFtoHTML() 
		{
			m_Instance = new RTFtoHTML();
		}
		public static RTFtoHTML Instance 
		{
			get {return m_Instance;}							
		}
				
			
		public string Html
		{
			
		get
		{	
			// Each read reruns the whole conversion against the current Rtf, including the image
			// uploads and insertions.
			return GetHtml();
		}
		}

		//========================================================================
		//  Private Methods
		//------------------------------------------------------------------------
		private string HtmlColorFromColor(System.Drawing.Color clr)
		{
			// A named color such as Red gives "red". For an unnamed color, Name is its ARGB hex,
			// e.g. "ff336699"; the last six digits are kept, dropping alpha, which gives
			// "#336699".
			string strColor = clr.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			
			if(clr.IsNamedColor)
			{
				strColor =clr.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				strColor  = clr.Name;
				if(strColor.Length>6)
				{
					strColor = strColor.Substring(strColor.Length-6,6);
				}
				strColor = "#"+strColor;
			}
			return strColor;
		}
		
		private string HtmlFontStyleFromFont(System.Drawing.Font fnt)
		{
			// Builds a CSS font shorthand in the order style, variant, weight, size/line-height
			// and family. For example, an italic bold 10pt Arial gives "italic normal bold
			// 10pt/normal Arial".
			string strFontStyle ="";

			if(fnt.Italic)
			{
				strFontStyle="italic ";
			}
			else
			{
				strFontStyle="normal ";
			}
			strFontStyle+="normal ";

			if(fnt.Bold)
			{
				strFontStyle+="bold ";
			}
			else
			{
				strFontStyle+="normal ";
			}


			strFontStyle+= fnt.SizeInPoints.ToString() + 
				"pt/normal ";

			strFontStyle+=fnt.FontFamily.Name;

			return strFontStyle;
		}

		/// <summary>
		/// Gets the Image Zise from the picture size in rtf.
		/// </summary>
		/// <param name="strText"></param>
		/// <param name="strToken"></param>
		/// <returns></returns>
		private double GetImageZise(string strText, string strToken)
		{			
			// A token at position 0 is treated like a missing one and yields 0.
			int index = strText.IndexOf(strToken);			
			if(index<=0)
			{
				return 0;
			}
			
			strText = strText.Substring(index,strText.Length-index);
			// The value runs from the end of the control word to the next backslash, or to the end
			// of the text if none follows. For example, "picwgoal2000\pichgoal..." gives "2000".
			index = strText.IndexOf("\\");			
			if(index<=0)
			{
				index = strText.Length;
			}
			string strValue = strText.Substring(strToken.Length,index-strToken.Length);
			double image=0;
			try
			{
				image = System.Convert.ToInt32(strValue);
			}
			catch
			{
				image=0;
			}
			//This is an aprox conversion, rtf measures in "twip" 
			image=image*0.001 * 72 * 0.93;
			return image;
		}

		/// <summary>
		/// Upload the image to the ftp and insert the link to it in the rtf
		/// </summary>
		private void SetImage()
		{			
			// Splits the RTF using "{\pict" and a space, and treats each token's text as a picture
			// header. A second split per header, ending at "}", yields the hex picture data.
			ManagedText txtTokens = new ManagedText(m_rtfSource.Rtf);
			txtTokens.BuildTokens("{\\pict", " ");
			ArrayList tokens = txtTokens.Tokens;			
			int iNumImage=0;
			foreach (Token token in tokens)
			{
				// Rebuilt from the current Rtf, which earlier pictures in this loop may already
				// have changed.
				ManagedText oMngTxt = new ManagedText(m_rtfSource.Rtf);
				oMngTxt.BuildTokens(token.Text + " ", "}");				
				
				foreach (Object tokenpict in oMngTxt.Tokens)
				{
					string astrHexValue=((Token)tokenpict).Text;
					if(astrHexValue.Length>0)
					{
						//1. Byte value Array from the string
						Byte[] Values = new Byte[astrHexValue.Length/2];
						
						System.Text.StringBuilder oStrBuilder = new System.Text.StringBuilder(2);
						// Pairs of hex digits become bytes; "FFD8" gives 0xFF and 0xD8. The byte
						// lands at ix/2 when the second digit of a pair arrives. An odd trailing
						// digit is left unused, and a non-hex pair makes Byte.Parse throw.
						for (int ix = 0; ix < astrHexValue.Length; ix++)
						{
							oStrBuilder.Append(astrHexValue[ix]);                    
                    
							if (oStrBuilder.Length == 2)
							{
								Values[ix / 2] = System.Byte.Parse(oStrBuilder.ToString(), System.Globalization.NumberStyles.HexNumber);                        
								oStrBuilder.Remove(0, 2);
							}                
						}
						//2. Saves the image to a file
						string strPath = Path.GetTempPath() + "\\GalvatecImages";
						if (!Directory.Exists(strPath)) Directory.CreateDirectory(strPath);						
						// The counter restarts at 1 on every conversion, so file and link names
						// repeat across conversions on the same machine.
						iNumImage++;
						string strMachineName = Environment.MachineName;                    
						string strFileName = strPath  +"\\"+ strMachineName +iNumImage.ToString() + ".Jpeg";
						// The bytes must be an image format that Bitmap can read; the result is
						// always re-encoded as JPEG.
						SaveImage(Values, strFileName, System.Drawing.Imaging.ImageFormat.Jpeg);						
						//3. Uploads the image and gets its size from the rtf
						string strFTPPath = ConnectionSettingsManager.Instance.HsbDataBankDownloadConnectionSettings.InternalFTPPath;
						FTPManager manager = new FTPManager("/"+strFTPPath+"/");
						manager.upload(strFileName);

						string strHttpPath = ConnectionSettingsManager.Instance.HsbDataBankDownloadConnectionSettings.HttpPath;
						// The link assumes the uploaded file is served under HttpPath with the
						// same name.
						string strImageLink = strHttpPath + "/" + strMachineName + iNumImage.ToString() + ".Jpeg";					
						
						double ImageWidth=GetImageZise(token.Text,"picwgoal");
						double ImageHeight=GetImageZise(token.Text, "pichgoal");

						// Once the RichTextBox reparses this RTF, the IMG tag is plain visible
						// text, so GetHtml copies it into the HTML character by character.
						string newText = "\\par\r\n\\cf5\\f3\\fs20 <IMG SRC=\"" + strImageLink + "\" WIDTH = " + ImageWidth.ToString() + " HEIGHT = " +  ImageHeight.ToString() + " >\\par\r\n\\cf1\\f0\\fs15";
						// Takes the word just before the picture header: the text after the last
						// space, cut at its first backslash. The tag is inserted after the first
						// occurrence of that word anywhere in the RTF. If the fragment has no
						// backslash, IndexOf gives -1 and Substring throws.
						string strRtfBeforeToken = m_rtfSource.Rtf.Substring(0,m_rtfSource.Rtf.IndexOf(token.Text));
						int indSpaceText = strRtfBeforeToken.LastIndexOf(" ");
						string valueInsert = strRtfBeforeToken.Substring(indSpaceText+1,strRtfBeforeToken.Length - indSpaceText -1);
						valueInsert = valueInsert.Substring(0,valueInsert.IndexOf("\\"));
						int indInsert = m_rtfSource.Rtf.IndexOf(valueInsert);
							
						m_rtfSource.Rtf = m_rtfSource.Rtf.Insert(indInsert+valueInsert.Length, newText);
					}				
				}
			}
		}
		//========================================================================
		//  HTML 
		//------------------------------------------------------------------------
		private string GetHtml()
		{
			// Must run first so the inserted image tags are part of Text before the walk.
			SetImage();
			string strDiv = "<div>";
			System.Drawing.Color clrCurrent = System.Drawing.Color.Black;
			System.Drawing.Font fntActual =m_rtfSource.Font;
			HorizontalAlignment hrzCurrent = HorizontalAlignment.Left;
			
			int charCount=0;
			string strUnderlineText="";
			// Each character is selected in turn so its Selection properties describe that single
			// character.
			for(charCount=0; charCount < m_rtfSource.Text.Length; charCount++)
			{
				m_rtfSource.Select(charCount, 1);

				if(charCount == 0)
				{
					strDiv+="<span style=\"color:"+ HtmlColorFromColor(m_rtfSource.SelectionColor) +"\">";
					clrCurrent = m_rtfSource.SelectionColor;
				}
				else if(m_rtfSource.SelectionColor != clrCurrent)
				{
					strDiv+="</span>";
					strDiv+="<span style=\"color:"+ HtmlColorFromColor(m_rtfSource.SelectionColor)+"\">";
					clrCurrent = m_rtfSource.SelectionColor;
				}

				if(charCount == 0)
				{
					strDiv+="<span style=\"font:"+ HtmlFontStyleFromFont(m_rtfSource.SelectionFont) +"\">";
					fntActual = m_rtfSource.SelectionFont;
				}
				else if(m_rtfSource.SelectionFont.GetHashCode() != fntActual.GetHashCode())
				{
					strDiv+="<span style=\"font:"+ HtmlFontStyleFromFont(m_rtfSource.SelectionFont)  +"\">";
					fntActual = m_rtfSource.SelectionFont;
				}

				if(charCount == 0)
				{
					// The enum name, such as Left or Center, is written directly as the CSS value.
					strDiv+="<p style=\"text-align:"+ m_rtfSource.SelectionAlignment.ToString() +"\">";
					hrzCurrent = m_rtfSource.SelectionAlignment;
				}
				else if(m_rtfSource.SelectionAlignment != hrzCurrent)
				{
					strDiv+="</p>";
					strDiv+="<p style=\"text-align:"+ m_rtfSource.SelectionAlignment.ToString() +"\">";
					hrzCurrent = m_rtfSource.SelectionAlignment;

				}

				string strCaracter = m_rtfSource.Text.Substring(charCount, 1);
				// Underlined characters are collected in order, newlines included. Separate
				// underlined runs on one line therefore join into a single string.
				if(m_rtfSource.SelectionFont.Underline )
				{
					strUnderlineText+=strCaracter;
				}

				//Should only do when is a character
				if(Convert.ToInt16(Convert.ToChar(strCaracter))==9642)
					strCaracter = "&#9642";
							
				strDiv+=strCaracter;				
			}

			// These closing tags are appended once each. With empty text the loop adds nothing, so
			// only these tags follow "<div>".
			strDiv+="</span>";	// color
			strDiv+="</span>";	// font
			strDiv+="</span>";	// alignment
			strDiv+="</p>";		// alignment
			strDiv+="</div>";	// end of html

			// Newlines become breaks only after the walk, so they sit inside whichever span or
			// paragraph was open.
			strDiv = strDiv.Replace("\n","<br />");
			SetHyperlinks(ref strDiv);

			string[] strUnderlineTokens = strUnderlineText.Split('\n');				   
			foreach(string strToken in strUnderlineTokens)
			{			
				if(strToken.Trim().Length>0)
				{
					// Replace wraps every occurrence of the run's text in the HTML, not only the
					// position where it was underlined.
					strDiv = strDiv.Replace(strToken, "<u>" + strToken + "</u>");
				}
			}

			return strDiv;
		}
		
		/// <summary>
		/// Sets the Hiperlink
		/// </summary>
		/// <param name="strHtml"></param>
		private void SetHyperlinks(ref string strHtml)
		{
			int index = strHtml.IndexOf("<http");
			if(index <= 0)
			{
				return;
			}
			int indexBegin = strHtml.Substring(0,index).LastIndexOf(">")+1;
			int indexEnd  = strHtml.Substring(index,strHtml.Length-index).IndexOf(">")+index+1;
			string token = strHtml.Substring(indexBegin,indexEnd-indexBegin);
			String[] tokens = token.Split('<');
			if(tokens == null)
			{
				return;
			}
			string strLink = "<a href = " + tokens[1] + tokens[0] + "</a>";
			strHtml = strHtml.Replace(token,strLink);
			SetHyperlinks(ref strHtml);
		}

		/// <summary>
		/// Saves an Image
		/// </summary>
		/// <param name="data"></param>
		/// <param name="filePath"></param>
		/// <param name="format"></param>
		public void SaveImage(Byte[] data, string filePath, ImageFormat format)
		{	
			// Null data does nothing. Bitmap throws if the bytes are not a readable image, and
			// both the stream and the image are disposed.
			System.Drawing.Image img;
			//1. loads image from array
			if (data != null)
			{
				using (MemoryStream oMemoryStream = new MemoryStream(data, 0, data.Length))
				{
					using (img = new System.Drawing.Bitmap(oMemoryStream))
					{
						img.Save(filePath, format);
					}
				}
			}
		}//Function

		/// <summary>
		/// Drops every character below code 32, tabs included, so "a\tb" becomes "ab". Strings of
		/// length 0 or 1 are returned unchanged.
		/// </summary>
		static string DeleteScapeCharacters(string strText)
		{
			//If has only one scape character, doesnt eliminates it.				
			if(strText.Length <= 1)
			{
				return strText;
			}

			StringReader strRdr = new StringReader(strText);
			string strFinalText = "";
			char[] cCharacters = new Char[] {' '};
			while(strRdr.Read(cCharacters, 0, 1) > 0)
			{					
				if(Convert.ToInt32(cCharacters[0]) >= 32)
				{
					strFinalText += cCharacters[0];
				}
			}
			return strFinalText;
		}
		
		/// <summary>
		/// Gets the token value in a string value that is specified by
		/// strInitialKey and strFinalKey
		/// </summary>
		/// <param name="strText"></param>
		/// <param name="strInitialKey"></param>
		/// <param name="strFinalKey"></param>
		/// <returns></returns>
		public static string GetTokenContainsFromText(string strText,
			string strInitialKey,string strFinalKey)
		{			
			// Reads line by line after stripping control characters. Once the initial key is
			// found, text is collected up to the final key, joining lines with no separator. For
			// example, lines "x[ab" and "cd]y" with keys "[" and "]" give "abcd".
			StringReader strRdr = new StringReader(strText);
			string strValue = "";
			string strLine = "";
			bool bStart = false;
			int indexInitial = -1;
			int indexFinal = -1;

			while((strLine=strRdr.ReadLine()) != null)
			{
				strLine = DeleteScapeCharacters(strLine);
				// On lines after the start, indexInitial stays 0, so collection begins at the
				// start of the line.
				indexInitial = indexFinal = 0;

				if(!bStart)
				{
					indexInitial = strLine.IndexOf(strInitialKey);

					//was not found in this line
					if(indexInitial < 0)
					{
						continue;
					}

					indexInitial = indexInitial+strInitialKey.Length;					
					bStart = true;
				}
				
				indexFinal = indexInitial <= strLine.Length ? strLine.IndexOf(strFinalKey, indexInitial) : -1;

				//Is a middle line
				if(indexFinal < 0)
				{
					//Could happen that there wasnt any indexInitial
					if(strLine.Length >= indexInitial)
					{
						strValue += strLine.Substring(indexInitial);
					}
				}
				else
				{
					strValue += strLine.Substring(indexInitial,
						indexFinal-indexInitial);
					return strValue;
				}
			}
			// If the final key never appears, the collected text is discarded and an empty string
			// is returned.
			return strValue="";
		}
		//========================================================================
		//  Public Methods
		//------------------------------------------------------------------------
		public string GetHtml(string strRTF)
		{
			// Works on the shared Instance, not on this object, so every caller converts through
			// the singleton's RichTextBox.
			Instance.RTF = strRTF;
			
			return Instance.Html;
		}
	}
}
