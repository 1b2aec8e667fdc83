/*
 * Typed dataset holding one table, DBFiles, whose lowercase columns are accessed by name through
 * DBFilesRow. fileid is a short. size, maxsize and growth are kept as text, so any arithmetic on
 * them needs parsing first. Row creation is overridden so NewRow, the indexer and NewDBFilesRow
 * all deal in DBFilesRow.
 */
using System;
using System.Data;

namespace TeltaLia
{
	/// <summary>
	/// Pliki bazy danych (drugi wynik sp_helpdb).
	/// </summary>
	public class DSDBFiles : DataSet
	{
		private DBFilesDataTable tableDBFiles;

		public DSDBFiles()
		{
			this.DataSetName = "DSDBFiles";
			tableDBFiles = new DBFilesDataTable();
			this.Tables.Add(tableDBFiles);
		}

		public DBFilesDataTable DBFiles
		{
			get { return tableDBFiles; }
		}

		public class DBFilesDataTable : DataTable
		{
			public DBFilesDataTable() : base("DBFiles")
			{
				this.Columns.Add("name", typeof(string));
				// The column type must stay Int16, because the fileid getter unboxes straight to
				// short and would throw for any other boxed type.
				this.Columns.Add("fileid", typeof(short));
				this.Columns.Add("filename", typeof(string));
				this.Columns.Add("filegroup", typeof(string));
				this.Columns.Add("size", typeof(string));
				this.Columns.Add("maxsize", typeof(string));
				this.Columns.Add("growth", typeof(string));
				this.Columns.Add("usage", typeof(string));
			}

			public int Count
			{
				get { return this.Rows.Count; }
			}

			public DBFilesRow this[int index]
			{
				get { return (DBFilesRow)this.Rows[index]; }
			}

			public DBFilesRow NewDBFilesRow()
			{
				return (DBFilesRow)this.NewRow();
			}

			public void AddDBFilesRow(DBFilesRow row)
			{
				this.Rows.Add(row);
			}

			/// <summary>
			/// Both overrides are needed for the DBFilesRow casts in the indexer and NewDBFilesRow
			/// to succeed.
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(DBFilesRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new DBFilesRow(builder);
			}
		}

		public class DBFilesRow : DataRow
		{
			internal DBFilesRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string name
			{
				// Every getter casts directly, so a null cell (DBNull) throws InvalidCastException
				// instead of returning null.
				get { return (string)this["name"]; }
				set { this["name"] = value; }
			}

			public short fileid
			{
				get { return (short)this["fileid"]; }
				set { this["fileid"] = value; }
			}

			public string filename
			{
				get { return (string)this["filename"]; }
				set { this["filename"] = value; }
			}

			public string filegroup
			{
				get { return (string)this["filegroup"]; }
				set { this["filegroup"] = value; }
			}

			public string size
			{
				// Returned as the stored text; the getter does no unit handling or number
				// conversion.
				get { return (string)this["size"]; }
				set { this["size"] = value; }
			}

			public string maxsize
			{
				get { return (string)this["maxsize"]; }
				set { this["maxsize"] = value; }
			}

			public string growth
			{
				get { return (string)this["growth"]; }
				set { this["growth"] = value; }
			}

			public string usage
			{
				get { return (string)this["usage"]; }
				set { this["usage"] = value; }
			}
		}
	}
}
