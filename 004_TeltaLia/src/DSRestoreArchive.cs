/*
 * Typed dataset holding two independent tables with no relation between them. Archive describes
 * the backup sets in an archive file, and Files lists the files of one set. Files has full typed
 * access: count, indexer, new and add. Archive only guarantees that its rows are ArchiveRow and
 * exposes a read-only Position, so its other columns are read by name.
 */
using System;
using System.Data;

namespace TeltaLia
{
	/// <summary>
	/// Zestawy kopii w pliku archiwum (RESTORE HEADERONLY) i pliki wybranego zestawu (RESTORE FILELISTONLY).
	/// </summary>
	public class DSRestoreArchive : DataSet
	{
		private ArchiveDataTable tableArchive;
		private FilesDataTable tableFiles;

		public DSRestoreArchive()
		{
			this.DataSetName = "DSRestoreArchive";
			tableArchive = new ArchiveDataTable();
			tableFiles = new FilesDataTable();
			this.Tables.Add(tableArchive);
			this.Tables.Add(tableFiles);
		}

		public ArchiveDataTable Archive
		{
			get { return tableArchive; }
		}

		public FilesDataTable Files
		{
			get { return tableFiles; }
		}

		/// <summary>
		/// Kolumny o nazwach z wyniku RESTORE HEADERONLY.
		/// </summary>
		public class ArchiveDataTable : DataTable
		{
			public ArchiveDataTable() : base("Archive")
			{
				this.Columns.Add("Position", typeof(int));
				this.Columns.Add("DatabaseName", typeof(string));
				// BackupFinishDate is a DateTime and the remaining Archive columns are strings.
				// Values put into the columns must convert to these types.
				this.Columns.Add("BackupFinishDate", typeof(DateTime));
				this.Columns.Add("BackupName", typeof(string));
				this.Columns.Add("BackupDescription", typeof(string));
			}

			/// <summary>
			/// These overrides make Archive rows ArchiveRow, so callers can cast a row from Rows to
			/// reach Position.
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(ArchiveRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ArchiveRow(builder);
			}
		}

		public class ArchiveRow : DataRow
		{
			internal ArchiveRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int Position
			{
				// The unboxing works only while the column at Position is declared as int. A
				// DBNull value throws.
				get { return (int)this["Position"]; }
			}
		}

		/// <summary>
		/// Kolumny o nazwach z wyniku RESTORE FILELISTONLY.
		/// </summary>
		public class FilesDataTable : DataTable
		{
			public FilesDataTable() : base("Files")
			{
				this.Columns.Add("LogicalName", typeof(string));
				this.Columns.Add("PhysicalName", typeof(string));
				this.Columns.Add("Type", typeof(string));
				// Size and MaxSize are decimal and have no typed accessor, so they are read
				// through the row indexer and cast to decimal.
				this.Columns.Add("Size", typeof(decimal));
				this.Columns.Add("MaxSize", typeof(decimal));
			}

			public int Count
			{
				get { return this.Rows.Count; }
			}

			public FilesRow this[int index]
			{
				get { return (FilesRow)this.Rows[index]; }
			}

			public FilesRow NewFilesRow()
			{
				return (FilesRow)this.NewRow();
			}

			public void AddFilesRow(FilesRow row)
			{
				this.Rows.Add(row);
			}

			protected override Type GetRowType()
			{
				return typeof(FilesRow);
			}

			/// <summary>
			/// Needed for the FilesRow casts in the indexer and NewFilesRow to succeed.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new FilesRow(builder);
			}
		}

		public class FilesRow : DataRow
		{
			internal FilesRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string LogicalName
			{
				// A direct cast, so a null LogicalName or PhysicalName throws on read.
				get { return (string)this["LogicalName"]; }
				set { this["LogicalName"] = value; }
			}

			public string PhysicalName
			{
				get { return (string)this["PhysicalName"]; }
				set { this["PhysicalName"] = value; }
			}
		}
	}
}
