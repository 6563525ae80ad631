// Stand-in for Microsoft.Office.Interop.Excel: the interfaces that ModelLegendByMultiLeaders.OpenExcelFile
// calls, with no implementation. Excel itself is reached through COM by class id, which Mono lacks,
// so on this machine opening a workbook fails before any of these members is used.
namespace Microsoft.Office.Interop.Excel
{
	public interface Application
	{
		Workbooks Workbooks { get; }
		void Quit();
	}

	public interface Workbooks
	{
		Workbook Open(string Filename);
	}

	public interface Workbook
	{
		Sheets Sheets { get; }
		void Close(object SaveChanges);
	}

	public interface Sheets
	{
		object this[object Index] { get; }
	}

	public interface Worksheet
	{
		Range Cells { get; }
	}

	public interface Range
	{
		object this[object RowIndex, object ColumnIndex] { get; }
		object Value2 { get; }
	}
}
