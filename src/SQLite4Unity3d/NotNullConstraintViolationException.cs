/*
 * Exception types for SQLite errors. SQLiteException carries the SQLite3.Result code with the
 * message. NotNullConstraintViolationException adds the mapped columns that are declared
 * non-nullable but hold null in the object being written. The constructors are protected, so both
 * are built through the static New factories.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SQLite4Unity3d
{
	public class SQLiteException : System.Exception  
	{
		public SQLite3.Result Result { get; private set; }

		protected SQLiteException (SQLite3.Result r,string message) : base(message)
		{
			Result = r;
		}

        public static SQLiteException New(SQLite3.Result r, String message)
        {
            return new SQLiteException(r, message);
        }
    }

	public class NotNullConstraintViolationException : SQLiteException
	{
		public IEnumerable<TableMapping.Column> Columns { get; protected set; }

		protected NotNullConstraintViolationException (SQLite3.Result r, string message)
			: this (r, message, null, null)
		{

		}

		protected NotNullConstraintViolationException (SQLite3.Result r, string message, TableMapping mapping, object obj)
			: base (r, message)
		{
			if (mapping != null && obj != null) {
				// Where is deferred, so the column values are read from obj each time Columns is
				// enumerated, not when the exception is built; without both mapping and obj,
				// Columns stays null.
				this.Columns = mapping.Columns.Where (c => {
					return !c.IsNullable && c.GetValue (obj) == null;
				});
			}
		}

		/// <summary>
		/// Hides the base New with the same parameters, so calling it on this type yields the
		/// derived exception.
		/// </summary>
		public new static NotNullConstraintViolationException New (SQLite3.Result r, string message)
		{
			return new NotNullConstraintViolationException (r, message);
		}

		public static NotNullConstraintViolationException New (SQLite3.Result r, string message, TableMapping mapping, object obj)
		{
			return new NotNullConstraintViolationException (r, message, mapping, obj);
		}

		public static NotNullConstraintViolationException New (SQLiteException exception, TableMapping mapping, object obj)
		{
			return new NotNullConstraintViolationException (exception.Result, exception.Message, mapping, obj);
		}
	}
}
