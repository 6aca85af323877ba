/*
 * Holds the settings of a rename operation as plain fields, read and set directly by other code.
 */
namespace SolreVex
{
	internal class RenameObject
	{
		internal bool fileToBool,numberBool,replaceBool,insertBool,upperlowerBool,completeFolder,subFolder;
		internal string fileTo;
		internal int numberStart,numberIncrement,numberDigits;
		internal string replaceSourceString,replaceTargetString;
		internal int replaceNumber;
		internal string insertString;
		internal int insertPosition;
		internal string upperlower;
		internal string folder;

		/// <summary>
		/// Flags start off, numbers at zero and strings empty rather than null.
		/// </summary>
		internal RenameObject()
		{
			fileToBool=false;
			numberBool=false;
			replaceBool=false;
			insertBool=false;
			upperlowerBool=false;
			completeFolder=false;
			subFolder=false;
			fileTo="";
			numberStart=0;
			numberIncrement=0;
			numberDigits=0;
			replaceSourceString="";
			replaceTargetString="";
			replaceNumber=0;
			insertString="";
			insertPosition=0;
			upperlower="";
			folder="";
		}
	}
}
