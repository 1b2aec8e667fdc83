using System;

namespace AlleVan
{
	/// <summary>
	/// Argumenty zdarzenia z komunikatem do logu lub na ekran.
	/// </summary>
	public class MessageEventArgs:System.EventArgs
	{
		protected string m_strMessage;
		protected bool m_bAddEndl;

		/// <summary>
		/// Komunikat zakończony końcem linii.
		/// </summary>
		public MessageEventArgs(string strMessage) : this(strMessage, true)
		{
		}

		/// <summary>
		/// Komunikat, po którym koniec linii dodaje się na życzenie.
		/// </summary>
		public MessageEventArgs(string strMessage, bool bAddEndl)
		{
			m_strMessage = strMessage;
			m_bAddEndl = bAddEndl;
		}

		/// <summary>
		/// Treść komunikatu.
		/// </summary>
		public string Message
		{
			get{return m_strMessage;}
		}

		/// <summary>
		/// Określa czy dodać koniec linii.
		/// </summary>
		public bool AddEndl
		{
			get{return m_bAddEndl;}
		}
	}
}
