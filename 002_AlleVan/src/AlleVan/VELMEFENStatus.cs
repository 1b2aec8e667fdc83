using System;

namespace AlleVan
{
	/// <summary>
	/// Zbiór flag EnumVELMEFENStatus opisujący stan serwera, bazy i użytkownika.
	/// </summary>
	public class VELMEFENStatus
	{
		protected EnumVELMEFENStatus m_Status;

		/// <summary>
		/// Pusty zbiór flag.
		/// </summary>
		public VELMEFENStatus()
		{
			m_Status = EnumVELMEFENStatus.Unknown;
		}

		/// <summary>
		/// Dodaje flagi.
		/// </summary>
		public void Add(EnumVELMEFENStatus status)
		{
			m_Status |= status;
		}

		/// <summary>
		/// Dodaje flagi innego zbioru.
		/// </summary>
		public void Add(VELMEFENStatus status)
		{
			m_Status |= status.m_Status;
		}

		/// <summary>
		/// Usuwa flagi.
		/// </summary>
		public void Del(EnumVELMEFENStatus status)
		{
			m_Status &= ~status;
		}

		/// <summary>
		/// Usuwa flagi innego zbioru.
		/// </summary>
		public void Del(VELMEFENStatus status)
		{
			m_Status &= ~status.m_Status;
		}

		/// <summary>
		/// Sprawdza czy flaga jest ustawiona.
		/// </summary>
		public bool IsSet(EnumVELMEFENStatus status)
		{
			return (m_Status & status) == status;
		}
	}
}
