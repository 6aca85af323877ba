/*
 * Saves and restores the position, size and caption of a form and its nested controls through an
 * XML file named after the form, kept in the xml folder under the startup path. The constructor
 * loads that file, or else only a shared schema, writing the schema first if it is missing.
 * SaveDesignToXML clears the rows, walks the control tree and stores five key/value rows per
 * control under a dotted path name. GetDesignFromXML resolves each path back to a control with
 * FindControl and applies the value; both work on the one DataSet the constructor fills.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;

namespace SolreVex
{
	
	public class FormPosition
	{
		/// <summary>
		/// Per-form file: a form named MainForm gives xml\MainForm.xml, written by SaveDesignToXML
		/// and preferred by the constructor.
		/// </summary>
		private String xmlFilePath;
		/// <summary>
		/// Schema shared by all forms, read only while a form has no file of its own.
		/// </summary>
		private String xmlBaseSchema;
		private Form workingForm;
		private DataSet ds; 

		public FormPosition(Form form)
		{
			// Bestimmen des Dateinamens
			this.xmlFilePath=Path.Combine( Application.StartupPath + @"\xml\",form.Name + ".xml" );
			// Bestimmen Basisschema
			this.xmlBaseSchema=Path.Combine( Application.StartupPath + @"\xml\","FormPosition.xsd" );
			// Referenz auf Formular sichern
			this.workingForm=form;
			// A saved file carries both schema and rows; without one the DataSet gets the table
			// layout but no rows, so GetDesignFromXML then changes nothing.
			if (File.Exists(xmlFilePath)) {
				this.ds=new DataSet();
				this.ds.ReadXml(xmlFilePath);
			}
			else if (File.Exists(xmlBaseSchema)) {
				this.ds=new DataSet();
				this.ds.ReadXmlSchema(xmlBaseSchema);
			}
			else {
				// The schema must exist before it can be read, so it is written first; this needs
				// the xml folder to exist already.
				CreateLocalSchemaFile();
				this.ds=new DataSet();
				this.ds.ReadXmlSchema(xmlBaseSchema);
			}
		}

		private void CreateLocalSchemaFile()
		{
			// false overwrites any existing file; the text defines a DataSet named Settings with
			// one table, root, of three optional string columns.
			StreamWriter sr= new StreamWriter(this.xmlBaseSchema,false);
			sr.WriteLine("<?xml version=\"1.0\" standalone=\"yes\"?>");
			sr.WriteLine("<xs:schema id=\"Settings\" xmlns=\"\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" xmlns:msdata=\"urn:schemas-microsoft-com:xml-msdata\">");
			sr.WriteLine(" <xs:element name=\"Settings\" msdata:IsDataSet=\"true\">");
			sr.WriteLine("  <xs:complexType>");
			sr.WriteLine("   <xs:choice maxOccurs=\"unbounded\">");
			sr.WriteLine("    <xs:element name=\"root\">");
			sr.WriteLine("     <xs:complexType>");
			sr.WriteLine("      <xs:sequence>");
			sr.WriteLine("       <xs:element name=\"ComponentName\" type=\"xs:string\" minOccurs=\"0\" />");
			sr.WriteLine("       <xs:element name=\"Key\" type=\"xs:string\" minOccurs=\"0\" />");
			sr.WriteLine("       <xs:element name=\"Value\" type=\"xs:string\" minOccurs=\"0\" />");
			sr.WriteLine("      </xs:sequence>");
			sr.WriteLine("     </xs:complexType>");
			sr.WriteLine("    </xs:element>");
			sr.WriteLine("   </xs:choice>");
			sr.WriteLine("  </xs:complexType>");
			sr.WriteLine(" </xs:element>");
			sr.WriteLine("</xs:schema>");
			sr.Flush();
			sr.Close();
		}

		public void GetDesignFromXML()
		{
			// Saved sizes are already scaled to the font, so the form must not scale them again on Load.
			if (this.ds.Tables.Count > 0 && this.ds.Tables[0].Rows.Count > 0) workingForm.AutoScale = false;

			foreach(DataTable table in this.ds.Tables)
			{
				foreach(DataRow r in table.Rows)
				{
					// ComponentName is a dotted path relative to the form, such as
					// panel1.okButton; rows whose path no longer matches a control are passed
					// over.
					String cname = (String)r["ComponentName"];
					Control c;
					c=FindControl(null,cname);
					if (c!=null)
					{
						String key=(String)r["Key"];
						switch(key)
						{
							// Values were stored as strings, so numbers are parsed back; unknown
							// keys reach default and are ignored.
							case "Left":      c.Left=Convert.ToInt32(r["Value"]); break;
							case "Top":       c.Top=Convert.ToInt32(r["Value"]); break;
							case "Width":     c.Width=Convert.ToInt32(r["Value"]); break;
							case "Height":  
								c.Height=Convert.ToInt32(r["Value"]); 
								// For these names the stored height is reduced by
								// GlobalOptions.CORRECTHEIGHT on every restore.
								if(cname=="MainForm")
								{
									c.Height-=GlobalOptions.CORRECTHEIGHT;
								}
								if(cname=="ClassesDlg")
								{
									c.Height-=GlobalOptions.CORRECTHEIGHT;
								}
								if(cname=="ImageView1" || cname=="ImageView2")
								{
									c.Height-=GlobalOptions.CORRECTHEIGHT;
								}
								break;
							case "Text": c.Text=(String)r["Value"];
								break;
							default:break;
						}
					}
				}
			}
		}

		public void SaveDesignToXML()
		{
			// Records löschen
			this.ds.Clear();
			// Controls rekursiv abarbeiten, records schreiben
			GetPropertiesForRowExport(this.workingForm,String.Empty);
			// schreiben
			this.ds.WriteXml(this.xmlFilePath);       		
		}

		/// <summary>
		/// name is the dotted prefix of the parent chain: form, panel1 and okButton give the rows
		/// MainForm, panel1 and panel1.okButton.
		/// </summary>
		private void GetPropertiesForRowExport(Control c, String name)
		{
			if (c!=null)
			{
				// Komponente selbst 5 Einträge
					DataRow row1=this.ds.Tables[0].NewRow();
					row1["ComponentName"]=name+c.Name;
					row1["Key"]="Left";
					row1["Value"]=Convert.ToString(c.Left);
					this.ds.Tables[0].Rows.Add(row1);
		
					DataRow row2=this.ds.Tables[0].NewRow();
					row2["ComponentName"]=name+c.Name;
					row2["Key"]="Top";
					row2["Value"]=Convert.ToString(c.Top);
					this.ds.Tables[0].Rows.Add(row2);
		
					DataRow row3=this.ds.Tables[0].NewRow();
					row3["ComponentName"]=name+c.Name;
					row3["Key"]="Width";
					row3["Value"]=Convert.ToString(c.Width);
					this.ds.Tables[0].Rows.Add(row3);
		
					DataRow row4=this.ds.Tables[0].NewRow();
					row4["ComponentName"]=name+c.Name;
					row4["Key"]="Height";
					row4["Value"]=Convert.ToString(c.Height);
					this.ds.Tables[0].Rows.Add(row4);
		
					DataRow row5=this.ds.Tables[0].NewRow();
					row5["ComponentName"]=name+c.Name;
					row5["Key"]="Text";
					row5["Value"]=c.Text;
					this.ds.Tables[0].Rows.Add(row5);
			}
			// an up-down's unnamed parts share one row name and Mono does not lay them out again
			if (c.Controls!=null && !(c is UpDownBase))
			{
				foreach (Control sc in c.Controls)
				{
					// Children of the form get no prefix, matching FindControl, which starts at
					// the form's own Controls.
					if (c is Form)
					{
						GetPropertiesForRowExport(sc,String.Empty);
					}
					else
					{
						GetPropertiesForRowExport(sc,name+c.Name+".");
					}
				}
			}
		}

		/// <summary>
		/// Descends one level per dot, searching only direct children at each level; c null means
		/// the form level.
		/// </summary>
		private Control FindControl(Control c, String name)
		{
			if (name.IndexOf(".")>0)
			{
				// Count 2 keeps the remainder whole: panel1.group1.x becomes panel1 and group1.x
				// for the next call.
				String[] names=name.Split(".".ToCharArray(),2);
				Control c2=this.FindControl(c,names[0]);
				// A row whose container no longer exists is skipped.
				if (c2==null) return null;
				return this.FindControl(c2,names[1]);
			}
			else
			{
				if (c!=null)
				{
					foreach (Control sc in c.Controls)
					{
						if (sc.Name==name)
						{
							return sc;
						}
					}
				}
				else
				{
					// The form's direct controls are checked before the form itself, so a child
					// with the form's name wins.
					foreach (Control fc in workingForm.Controls)
					{
						if (fc.Name==name)
						{
							return fc;
						}
					}
					if (workingForm.Name==name) return workingForm;
				}
				return null;
			}
		}
	}
}
