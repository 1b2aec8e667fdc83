using System;

namespace AlleVan
{
	/// <summary>
	/// Wyjątki generuje biblioteka AlleVan.
	/// </summary>
	public class VELMEFENGeneralException:System.SystemException
	{
		/// <summary>
		/// Message and inner exception go unchanged to the base class, so the inner exception keeps
		/// the original cause for callers.
		/// </summary>
		public VELMEFENGeneralException(string strMessage, Exception exInternal):base(strMessage,exInternal)
		{
		}
	}
}
