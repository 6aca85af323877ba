/*
 * Application settings live in static fields exposed through properties, so every part of the
 * program shares one set of values. The values are stored as Key/Value rows in a DataSet that is
 * persisted as Options.xml in the "xml" folder under the startup directory. The constructor must
 * run first, because it builds the DataSet from the data file, from the schema file, or from a
 * schema it writes itself. GetOptionsFromXML then copies the rows into the static fields.
 * SaveOptionsToXML does the reverse: it rebuilds all rows from the fields and writes the file
 * together with its schema.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SolreVex
{
	internal class GlobalOptions
	{
		private string xmlFilePath; 
		private string xmlBaseSchema;
		
		/// <summary>
		/// Per-instance table of Key/Value rows. The settings it feeds are static, so a second
		/// instance reads and writes the same shared values.
		/// </summary>
		private DataSet ds;
		
		private static bool registered=false;
		private static string language="english";
		private static string filefilter="";
		/// <summary>
		/// Pipe-separated list of extensions. The filter above starts empty, and both are replaced
		/// only when matching rows are loaded.
		/// </summary>
		private static string filefiltercomplete=".bmp|.emf|.exif|.mnewbmp|.ico|.jpg|.gif|.tif|.tiff|.png|.wmf";
		private static string savepraefix="new_";
		/// <summary>
		/// Stays default(Color) until a "Color" row is loaded or the property is set.
		/// </summary>
		private static Color backgroundcolor;
		private static bool renamecheck = false;
		private static  bool rotatecheck = false;
		private static int correctheight = 20;
		private static bool shuffle = false;
		private static int shufflecounter = 9;
		private static string thumbpraefix="tn_";
		private static int thumbwidth=64;
		private static int thumbheight=64;
		
		internal static string FILEFILTER
		{
			get
			{
				return filefilter;
			}
			set
			{
				filefilter=value;
			}
		}
		internal static string FILEFILTERCOMPLETE
		{
			get{return filefiltercomplete;}
			set{filefiltercomplete=value;}
		}
		internal static bool REGISTERED
		{
			get{return registered;}
			set{registered=value;}
		}
		internal static string LANGUAGE
		{
			get{return language;}
			set{language=value;}
		}
		internal static Color BACKGROUNDCOLOR
		{
			get{return backgroundcolor;}
			set{backgroundcolor=value;}
		}
		internal static bool RENAMECHECK
		{
			get{return renamecheck;}
			set{renamecheck=value;}
		}
		internal static bool ROTATECHECK
		{
			get
			{
				return rotatecheck;
			}
			set
			{
				rotatecheck = value;
			}
		}
		internal static int CORRECTHEIGHT
		{
			get
			{
				return correctheight;
			}
			set
			{
				correctheight=value;
			}
		}

		internal static string SAVEPRAEFIX
		{
			get{return savepraefix;}
			set{savepraefix=value;}
		}

		internal static bool SHUFFLE
		{
			get{return shuffle;}
			set{shuffle=value;}
		}
		
		internal static int SHUFFLECOUNTER
		{
			get{return shufflecounter;}
			set{shufflecounter=value;}
		}

		internal static string THUMBPRAEFIX
		{
			get{return thumbpraefix;}
			set{thumbpraefix=value;}
		}
				
		internal static int THUMBWIDTH
		{
			get{return thumbwidth;}
			set{thumbwidth=value;}
		}
		
		internal static int THUMBHEIGHT
		{
			get{return thumbheight;}
			set{thumbheight=value;}
		}
		
		public GlobalOptions()
		{
			xmlFilePath=Path.Combine(Application.StartupPath+"\\xml\\","Options.xml");
			xmlBaseSchema=Path.Combine(Application.StartupPath+"\\xml\\","Options.xsd");
   
			// A data file takes precedence. The schema-only paths give an empty table that already
			// has Key and Value columns, so SaveOptionsToXML can still add rows through Tables[0].
			if (File.Exists(xmlFilePath)) 
			{
				ds = new DataSet(); 
				ds.ReadXml(xmlFilePath);
			}
			else if (File.Exists(xmlBaseSchema))
			{
				ds = new DataSet(); 
				ds.ReadXmlSchema(xmlBaseSchema);
			}
			else 
			{
				// The schema must be written before ReadXmlSchema reads it. StreamWriter throws if
				// the xml folder does not exist.
				this.CreateLocalSchemaFile(); 
				ds = new DataSet(); 
				ds.ReadXmlSchema(xmlBaseSchema); 
			}			
		}
		
		/// <summary>
		/// Goes through every row of every table. Unknown keys are ignored, and a repeated key
		/// overwrites the earlier value. A missing Key or Value cell is DBNull, and the string cast
		/// on it throws.
		/// </summary>
		public void GetOptionsFromXML()
		{
			foreach (DataTable t in ds.Tables)
			{
				foreach (DataRow r in t.Rows)
				{
					string k = (string)r["Key"];
				
					switch (k)
					{
						case "Language":
							LANGUAGE=(string)r["Value"];
							break;
						case "Color":
							// The value is "R,G,B"; "255,128,0" gives an opaque orange. Fewer than
							// three parts throw IndexOutOfRangeException, and a part outside 0–255
							// makes FromArgb throw.
							string s=(string)r["Value"];
							string[] colors=s.Split(',');
							
							BACKGROUNDCOLOR=Color.FromArgb(Convert.ToInt32(colors[0]),Convert.ToInt32(colors[1]),Convert.ToInt32(colors[2]));
							break;
						case "Filefilter":
							FILEFILTER=(string)r["Value"];
							break;
						case "Filefilterc":
							FILEFILTERCOMPLETE=(string)r["Value"];
							break;
						case "CorrectHeight":
							// Parsed as Int16, so the value must lie between -32768 and 32767 or
							// an OverflowException is thrown. The result is then widened to int.
							CORRECTHEIGHT=Convert.ToInt16((string)r["Value"]);
							break;
						
						case "SavePraefix":
							SAVEPRAEFIX=(string)r["Value"];
							break;
						case "Shuffle":
							// Accepts "True" or "False" in any case, which matches what
							// SaveOptionsToXML writes for a bool.
							SHUFFLE=Convert.ToBoolean((string)r["Value"]);
							break;
						case "ShuffleCounter":
							SHUFFLECOUNTER=Convert.ToInt16((string)r["Value"]);
							break;
						case "ThumbPraefix":
							THUMBPRAEFIX=(string)r["Value"];
							break;
						case "ThumbWidth":
							THUMBWIDTH=Convert.ToInt16((string)r["Value"]);
							break;
						case "ThumbHeight":
							THUMBHEIGHT=Convert.ToInt16((string)r["Value"]);
							break;
						default:
							break;
					}
				}
			}
			// Both flags end up true whatever the file contains.
			RENAMECHECK=true;
			ROTATECHECK=true;
		}
		internal void SaveOptionsToXML()
		{
			
			// Clear removes the rows but keeps the table and its columns, so the previous contents
			// are fully replaced and no keys are duplicated.
			ds.Clear();
			
			DataTable table=ds.Tables[0];
			DataRow row;

			row=table.NewRow();
			row["Key"]="Language";
			row["Value"]=LANGUAGE;
			table.Rows.Add(row);

			row=table.NewRow();
			row["Key"]="Color";
			// Alpha is not stored. Color.FromArgb(128,10,20,30) is saved as "10,20,30" and reloads
			// as opaque.
			row["Value"]=BACKGROUNDCOLOR.R.ToString()+","+BACKGROUNDCOLOR.G.ToString()+","+BACKGROUNDCOLOR.B.ToString();
			table.Rows.Add(row);

			row=table.NewRow();
			row["Key"]="Filefilter";
			row["Value"]=FILEFILTER;
			table.Rows.Add(row);

			row=table.NewRow();
			row["Key"]="Filefilterc";
			row["Value"]=FILEFILTERCOMPLETE;
			table.Rows.Add(row);
			// Each WriteXml overwrites the whole file with the rows added so far. After the final
			// call, the file holds all ten keys.
			ds.WriteXml(xmlFilePath, XmlWriteMode.WriteSchema);

			row=table.NewRow();
			row["Key"]="CorrectHeight";
			// The int is stored in the string column as text, so 20 becomes "20". Shuffle below
			// becomes "True" or "False", which is the form the loader parses back.
			row["Value"]=CORRECTHEIGHT;
			table.Rows.Add(row);
			ds.WriteXml(xmlFilePath, XmlWriteMode.WriteSchema);

			row=table.NewRow();
			row["Key"]="SavePraefix";
			row["Value"]=SAVEPRAEFIX;
			table.Rows.Add(row);
			ds.WriteXml(xmlFilePath, XmlWriteMode.WriteSchema);

			row=table.NewRow();
			row["Key"]="Shuffle";
			row["Value"]=SHUFFLE;
			table.Rows.Add(row);
			ds.WriteXml(xmlFilePath, XmlWriteMode.WriteSchema);

			row=table.NewRow();
			row["Key"]="ShuffleCounter";
			row["Value"]=SHUFFLECOUNTER;
			table.Rows.Add(row);
			ds.WriteXml(xmlFilePath, XmlWriteMode.WriteSchema);

			row=table.NewRow();
			row["Key"]="ThumbPraefix";
			row["Value"]=THUMBPRAEFIX;
			table.Rows.Add(row);
			ds.WriteXml(xmlFilePath, XmlWriteMode.WriteSchema);

			row=table.NewRow();
			row["Key"]="ThumbWidth";
			row["Value"]=THUMBWIDTH;
			table.Rows.Add(row);
			ds.WriteXml(xmlFilePath, XmlWriteMode.WriteSchema);

			row=table.NewRow();
			row["Key"]="ThumbHeight";
			row["Value"]=THUMBHEIGHT;
			table.Rows.Add(row);
			ds.WriteXml(xmlFilePath, XmlWriteMode.WriteSchema);
		}
		
		/// <summary>
		/// Writes an XSD for a "Settings" DataSet whose repeated "root" elements each hold optional
		/// Key and Value strings. DataSet maps this to a single "root" table with two string
		/// columns. Any existing file is overwritten.
		/// </summary>
		private void CreateLocalSchemaFile()
		{
			StreamWriter sw = new StreamWriter(xmlBaseSchema, false);

			sw.WriteLine(@"<?xml version=""1.0"" standalone=""yes""?>");
			sw.WriteLine(@"<xs:schema id=""Settings"" xmlns="""" xmlns:xs=""http://www.w3.org/2001/XMLSchema"" xmlns:msdata=""urn:schemas-microsoft-com:xml-msdata"">");
			sw.WriteLine(@" <xs:element name=""Settings"" msdata:IsDataSet=""true"">");
			sw.WriteLine(@"  <xs:complexType>");
			sw.WriteLine(@"   <xs:choice maxOccurs=""unbounded"">");
			sw.WriteLine(@"    <xs:element name=""root"">");
			sw.WriteLine(@"     <xs:complexType>");
			sw.WriteLine(@"      <xs:sequence>");
			sw.WriteLine(@"       <xs:element name=""Key"" type=""xs:string"" minOccurs=""0"" />");
			sw.WriteLine(@"       <xs:element name=""Value"" type=""xs:string"" minOccurs=""0"" />");
			sw.WriteLine(@"      </xs:sequence>");
			sw.WriteLine(@"     </xs:complexType>");
			sw.WriteLine(@"    </xs:element>");
			sw.WriteLine(@"   </xs:choice>");
			sw.WriteLine(@"  </xs:complexType>");
			sw.WriteLine(@" </xs:element>");
			sw.WriteLine(@"</xs:schema>");

			sw.Flush(); sw.Close();
		}
	}
}
