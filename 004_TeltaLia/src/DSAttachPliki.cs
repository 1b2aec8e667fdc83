/*
 * Typed dataset holding one table, Pliki, with string columns Nazwa and Sciezka. The table
 * overrides row creation so that every row it builds is a PlikiRow. That is what lets the indexer
 * and NewPlikiRow cast safely.
 */
using System;
using System.Data;

namespace TeltaLia
{
	/// <summary>
	/// Pliki wybrane do przyłączenia bazy.
	/// </summary>
	public class DSAttachPliki : DataSet
	{
		private PlikiDataTable tablePliki;

		public DSAttachPliki()
		{
			this.DataSetName = "DSAttachPliki";
			tablePliki = new PlikiDataTable();
			this.Tables.Add(tablePliki);
		}

		public PlikiDataTable Pliki
		{
			get { return tablePliki; }
		}

		public class PlikiDataTable : DataTable
		{
			public PlikiDataTable() : base("Pliki")
			{
				this.Columns.Add("Nazwa", typeof(string));
				this.Columns.Add("Sciezka", typeof(string));
			}

			public int Count
			{
				get { return this.Rows.Count; }
			}

			public PlikiRow this[int index]
			{
				get { return (PlikiRow)this.Rows[index]; }
			}

			public PlikiRow NewPlikiRow()
			{
				return (PlikiRow)this.NewRow();
			}

			public void AddPlikiRow(PlikiRow row)
			{
				this.Rows.Add(row);
			}

			public void RemovePlikiRow(PlikiRow row)
			{
				// Rows.Remove takes the row out of the collection at once, rather than marking it
				// deleted as Delete would.
				this.Rows.Remove(row);
			}

			/// <summary>
			/// This override and NewRowFromBuilder together make NewRow return PlikiRow. Without
			/// them, the casts in the indexer and NewPlikiRow would throw InvalidCastException.
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(PlikiRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new PlikiRow(builder);
			}
		}

		public class PlikiRow : DataRow
		{
			internal PlikiRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Nazwa
			{
				// A direct cast, so reading a column still holding DBNull throws. Set both columns
				// before reading them.
				get { return (string)this["Nazwa"]; }
				set { this["Nazwa"] = value; }
			}

			public string Sciezka
			{
				get { return (string)this["Sciezka"]; }
				set { this["Sciezka"] = value; }
			}
		}
	}
}
