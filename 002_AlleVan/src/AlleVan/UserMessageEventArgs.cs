using System;
using System.Windows.Forms;

namespace AlleVan
{
	/// <summary>
	/// Argumenty zdarzenia z komunikatem dla użytkownika.
	/// </summary>
	public class UserMessageEventArgs:System.EventArgs
	{
		protected string m_strMessage;
		protected bool m_bShowToUser;
		protected string m_strCaption;
		protected MessageBoxIcon m_mbiIcon;

		/// <summary>
		/// Komunikat, który nie jest pokazywany użytkownikowi.
		/// </summary>
		public UserMessageEventArgs(string strMessage)
		{
			m_strMessage = strMessage;
			// This constructor always marks the message as not shown, with an empty caption and no
			// icon, so handlers can log it without a message box.
			m_bShowToUser = false;
			m_strCaption = "";
			m_mbiIcon = MessageBoxIcon.None;
		}

		/// <summary>
		/// Komunikat pokazywany użytkownikowi.
		/// </summary>
		public UserMessageEventArgs(string strMessage, string strCaption, MessageBoxIcon mbiIcon)
		{
			m_strMessage = strMessage;
			// Only this constructor sets the message to be shown, and it takes caption and icon
			// from the caller.
			m_bShowToUser = true;
			m_strCaption = strCaption;
			m_mbiIcon = mbiIcon;
		}

		/// <summary>
		/// Treść komunikatu.
		/// </summary>
		public string Message
		{
			get{return m_strMessage;}
		}

		/// <summary>
		/// Tytuł okna komunikatu.
		/// </summary>
		public string Caption
		{
			get{return m_strCaption;}
		}

		/// <summary>
		/// Określa czy komunikat pokazać użytkownikowi.
		/// </summary>
		public bool ShowToUser
		{
			// Handlers should check this flag before using Caption and Icon, which carry no
			// meaning for internal messages.
			get{return m_bShowToUser;}
		}

		/// <summary>
		/// Ikona okna komunikatu.
		/// </summary>
		public MessageBoxIcon Icon
		{
			get{return m_mbiIcon;}
		}
	}
}
