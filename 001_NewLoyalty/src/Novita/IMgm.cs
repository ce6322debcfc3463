/*
 * Mgm screen contract on top of IBaseView. It opens a dispositive sales container, shows rules
 * from a URL with a title, and fills header texts and row labels.
 */
using System;
namespace NewLoyalty.Novita
{
	public interface IMgm : Utils.Core.IBaseView
	{

		void OpenDispositiva(Models.Dispositive.SalesForceContainer container);

		void OpenRegolamento(String url, String title);

		void SetHeader(String title, String SubDesc, String Desc, String button);

		void SetRow(String labelRow1, String labelRow2);
	}

}
