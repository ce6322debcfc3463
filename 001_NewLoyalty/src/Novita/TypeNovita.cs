/*
 * Row kinds for the Novita list. header is the zero default.
 */
namespace NewLoyalty.Novita
{
	public enum TypeNovita
	{
		header,
		row,
		rowMgm
	}
}
