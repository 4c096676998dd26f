/*
 * Wraps SQL Server access around one normalized connection string. Most public methods open a
 * fresh connection through InternalBuildConnection, build a command through a BuildCommand
 * overload that rejects null or empty text, run it, and close the connection by disposing it
 * before returning. ExecuteReader differs: its connection stays open and is handed to the returned
 * reader. The Fill and Update overloads that take SqlCommand objects run on whatever connection
 * those commands already carry. ExecuteScript wraps its commands in a transaction, and the batch
 * ExecuteNonQuery does when asked to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Jalrelio.Data.Utilities {

	/// <summary>
	/// 表示 SQL Server 数据库访问支持类。
	/// </summary>
	public sealed class SqlAssistant {

		#region 字段、属性

		/// <summary>
		/// Holds the string as rebuilt by SqlConnectionStringBuilder rather than the caller's exact
		/// text; every connection this class creates uses it.
		/// </summary>
		private readonly string connectionString;

		/// <summary>
		/// 获取一个字符串，该字符串用于打开 SQL Server 数据库。
		/// </summary>
		/// <value>连接的只读字符串。</value>
		public string ConnectionString {
			get { return connectionString; }
		}

		#endregion

		#region 构造函数

		/// <summary>
		/// 初始化 <see cref="SqlAssistant" /> 类的新实例。
		/// </summary>
		/// <param name="connectionString">一个字符串，该字符串用于打开 SQL Server 数据库。</param>
		public SqlAssistant(string connectionString) {
			// Parsing through the builder makes a malformed connection string fail here, at
			// construction, instead of at first use.
			this.connectionString = new SqlConnectionStringBuilder(connectionString).ConnectionString;
		}

		#endregion

		#region 方法

		#region 根据指定的连接字符串构造一个新的 SqlConnection 对象。

		/// <summary>
		/// 构造一个新的 <see cref="SqlConnection"/> 对象。
		/// </summary>
		/// <returns>与指定的连接字符串关联且未打开的 <see cref="SqlConnection"/>。</returns>
		public SqlConnection BuildConnection() {
			// Unlike InternalBuildConnection, the returned connection is not opened; the caller
			// opens and disposes it.
			return new SqlConnection(connectionString);
		}

		#endregion

		#region 执行 T-SQL 脚本。

		/// <summary>
		/// 在连接上执行指定的 T-SQL 脚本。会使用一个事务来保证脚本的一致性。
		/// </summary>
		/// <param name="script">要执行的 T-SQL 脚本。</param>
		/// <returns>成功则为 true；否则为 false。</returns>
		public bool ExecuteScript(string script) {

			// Opening the connection and starting the transaction happen outside the try, so a
			// failure there propagates as an exception instead of returning false.
			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlTransaction sqlTransaction = sqlConnection.BeginTransaction()) {
					try {
						// Batches are split only on a GO line framed by CRLF on both sides:
						// "A\r\nGO\r\nB" yields A and B, but a GO on the first or last line, a
						// lowercase go, or LF-only line endings leave the text unsplit and it goes
						// to the server as one batch. Empty pieces are dropped. A null script
						// throws here, inside the try, and so ends as a rollback and false.
						foreach (string sqlCommandText in script.Split(new[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries)) {
							// Every batch runs on the one transaction, so a later failing batch
							// undoes the earlier ones.
							new SqlCommand(sqlCommandText, sqlConnection, sqlTransaction).ExecuteNonQuery();
						}
						sqlTransaction.Commit();
						return true;
					} catch (Exception) {
						try {
							sqlTransaction.Rollback();
						} catch (Exception) {
						}
						return false;
					}
				}
			}
		}

		#endregion

		#region 执行 Transact-SQL 语句并返回受影响的行数。

		/// <summary>
		/// 对连接执行 Transact-SQL 语句并返回受影响的行数。
		/// </summary>
		/// <param name="commandText">要对数据源执行的 Transact-SQL 语句。</param>
		/// <returns>受影响的行数。</returns>
		public int ExecuteNonQuery(string commandText) {

			// Runs the text as a plain Text command with no parameters; SqlCommand.ExecuteNonQuery
			// returns the affected row count, which is -1 for statements that are not INSERT,
			// UPDATE or DELETE.
			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection)) {
					return sqlCommand.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// 对连接执行指定的 SQL 命令并返回受影响的行数。
		/// </summary>
		/// <param name="commandText">在数据源上执行的 SQL 语句名称或可执行语句。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="sqlParameters">用于执行 SQL 命令的 <see cref="SqlParameter"/>。</param>
		/// <returns>受影响的行数。</returns>
		public int ExecuteNonQuery(string commandText, CommandType commandType, List<SqlParameter> sqlParameters) {

			// A null list throws while BuildCommand enumerates it, after the connection has been
			// opened; the using block still closes it.
			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection, commandType, sqlParameters)) {
					return sqlCommand.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// 对连接执行指定的 SQL 命令并返回受影响的行数。
		/// </summary>
		/// <param name="commandText">在数据源上执行的 SQL 语句名称或可执行语句。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="sqlParameters">用于执行 SQL 命令的 <see cref="SqlParameter"/>。</param>
		/// <returns>受影响的行数。</returns>
		public int ExecuteNonQuery(string commandText, CommandType commandType, params SqlParameter[] sqlParameters) {

			// The params form accepts parameters inline or none at all; an empty array gives a
			// command with no parameters.
			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection, commandType, sqlParameters)) {
					return sqlCommand.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// 使用指定的命令文本执行指定的 SQL 命令序列。
		/// </summary>
		/// <param name="commandText">在数据源上执行的 SQL 语句名称或可执行语句。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="useTransaction">是否使用默认的 SQL Server 事务。为 true 则是，否则为 false。</param>
		/// <param name="sqlParametersCollection">指定序列的各个命令使用的 <see cref="SqlParameter"/>。</param>
		/// <returns>成功则为 true，否则为 false。</returns>
		public bool ExecuteNonQuery(string commandText, CommandType commandType, bool? useTransaction, List<SqlParameter[]> sqlParametersCollection) {
			// Runs one command text once per parameter array, all on a single connection.
			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				SqlTransaction sqlTransaction = null;
				// Only true turns the transaction on; false and null run each command on its own.
				if (useTransaction.GetValueOrDefault()) {
					sqlTransaction = sqlConnection.BeginTransaction();
				}
				try {
					// An empty collection runs nothing and returns true, committing an empty
					// transaction when one was started.
					foreach (SqlParameter[] sqlParameters in sqlParametersCollection) {
						// A SqlParameter can belong to only one command's collection, so each
						// array needs its own parameter instances rather than objects reused
						// across arrays.
						using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection, commandType, sqlParameters)) {
							if (useTransaction.GetValueOrDefault()) {
								// SqlClient refuses to run a command on a connection with a
								// pending local transaction unless the command is enlisted in it.
								sqlCommand.Transaction = sqlTransaction;
							}
							sqlCommand.ExecuteNonQuery();
						}
					}
					if (useTransaction.GetValueOrDefault()) {
						sqlTransaction.Commit();
					}

					return true;
				} catch (Exception) {
					// The rollback undoes every earlier command in the batch; if the rollback
					// itself fails, that error is dropped in favour of the original one.
					if (useTransaction.GetValueOrDefault()) {
						try {
							sqlTransaction.Rollback();
						} catch (Exception) {
						}
					}
					// Chooses how the failure is reported: null and false rethrow the original
					// exception, while true returns false. For example, with useTransaction false
					// a failing third command leaves the first two done and the caller sees the
					// exception; with true they are rolled back and it sees false.
					if (!useTransaction.GetValueOrDefault( ) || !useTransaction.HasValue) {
						throw;
					}

					return false;
				}
			}
		}

		#endregion

		#region 执行返回结果集中第一行第一列的查询，SqlCommand 使用结果集第一行第一列的值、忽略其他的列或行，并返回一个 System.Object。

		/// <summary>
		/// 对连接执行查询，并返回查询所返回的结果集中第一行的第一列。忽略其他列或行。
		/// </summary>
		/// <param name="commandText">在数据源上执行的 SQL 语句名称或可执行语句。</param>
		/// <returns>查询所返回的结果集中第一行的第一列。若结果集为空则引发异常。</returns>
		public object ExecuteScalar(string commandText) {

			// SqlCommand.ExecuteScalar gives null when the query returns no rows and DBNull.Value
			// when the first cell is SQL NULL, so callers need to check for both.
			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection)) {
					return sqlCommand.ExecuteScalar();
				}
			}
		}

		/// <summary>
		/// 使用 CommandType.StoredProcedure 作为命令类型，对连接执行查询，并返回查询所返回的结果集中第一行的第一列。忽略其他列或行。
		/// </summary>
		/// <param name="commandText">在数据源上执行的存储过程名。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <returns>查询所返回的结果集中第一行的第一列。若结果集为空则引发异常。</returns>
		public object ExecuteScalar(string commandText, CommandType commandType) {

			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				// An empty parameter array selects the params overload of BuildCommand, giving a
				// command of the requested type with no parameters.
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection, commandType, new SqlParameter[0])) {
					return sqlCommand.ExecuteScalar();
				}
			}
		}

		/// <summary>
		/// 使用指定的 <see cref="CommandType"/> 作为命令类型，对连接执行查询，并返回查询所返回的结果集中第一行的第一列。忽略其他列或行。
		/// </summary>
		/// <param name="commandText">在数据源上执行的存储过程名。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="sqlParameters">用于执行 SQL 命令的 <see cref="SqlParameter"/>。</param>
		/// <returns>查询所返回的结果集中第一行的第一列。若结果集为空则引发异常。</returns>
		public object ExecuteScalar(string commandText, CommandType commandType, List<SqlParameter> sqlParameters) {

			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection, commandType, sqlParameters)) {
					// The connection is disposed as soon as the single value has been read; the
					// returned object does not depend on it.
					return sqlCommand.ExecuteScalar();
				}
			}
		}

		/// <summary>
		/// 使用指定的 <see cref="CommandType"/> 作为命令类型，对连接执行查询，并返回查询所返回的结果集中第一行的第一列。忽略其他列或行。
		/// </summary>
		/// <param name="commandText">在数据源上执行的存储过程名。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="sqlParameters">用于执行 SQL 命令的 <see cref="SqlParameter"/>。</param>
		/// <returns>查询所返回的结果集中第一行的第一列。若结果集为空则引发异常。</returns>
		public object ExecuteScalar(string commandText, CommandType commandType, params SqlParameter[] sqlParameters) {

			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection, commandType, sqlParameters)) {
					return sqlCommand.ExecuteScalar();
				}
			}
		}

		#endregion

		#region 对 SqlCommand.CommandText 执行查询，并通过 SqlDataReader 返回结果。

		/// <summary>
		/// 对 <see cref="SqlCommand.CommandText"/> 执行查询，并通过使用 <see cref="CommandBehavior.CloseConnection"/> 选项的
		/// <see cref="SqlDataReader"/> 返回结果。
		/// </summary>
		/// <remarks>
		/// 关闭 <see cref="SqlDataReader"/> 则将关闭此连接。
		/// </remarks>
		/// <param name="commandText">要对数据源执行的 Transact-SQL 语句或存储过程。</param>
		/// <returns>所有行读取结束后会自动关闭连接的 <see cref="SqlDataReader"/>。</returns>
		public SqlDataReader ExecuteReader(string commandText) {

			// The reader returned owns the connection: CommandBehavior.CloseConnection closes it when
			// the reader is closed or disposed, so callers must dispose the reader, for example in
			// their own using block.
			return InternalExecuteReader(sqlConnection => BuildCommand(commandText, sqlConnection));
		}

		/// <summary>
		/// 将 <see cref="SqlCommand.CommandText"/> 发送到连接。并使用指定的 <see cref="CommandBehavior"/> 在 <see cref="SqlDataReader"/> 中返回结果。
		/// </summary>
		/// <remarks>
		/// 关闭 <see cref="SqlDataReader"/> 则将关闭此连接。
		/// </remarks>
		/// <param name="commandText">要对数据源执行的 Transact-SQL 语句或存储过程。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <returns>所有行读取结束后会自动关闭连接的 <see cref="SqlDataReader"/>。</returns>
		public SqlDataReader ExecuteReader(string commandText, CommandType commandType) {

			// Same ownership rule as above, with the command type chosen by the caller and no
			// parameters.
			return InternalExecuteReader(sqlConnection => BuildCommand(commandText, sqlConnection, commandType, new SqlParameter[0]));
		}

		/// <summary>
		/// 使用指定的 <see cref="SqlCommand.CommandText"/> 作为命令文本，对连接执行 Transact-SQL 语句，并生成
		/// <see cref="SqlDataReader"/>。
		/// </summary>
		/// <remarks>
		/// 关闭 <see cref="SqlDataReader"/> 则将关闭此连接。
		/// </remarks>
		/// <param name="commandText">要对数据源执行的 Transact-SQL 语句或存储过程。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="sqlParameters">用于执行 SQL 命令的 <see cref="SqlParameter"/>。</param>
		/// <returns>所有行读取结束后会自动关闭连接的 <see cref="SqlDataReader"/>。</returns>
		public SqlDataReader ExecuteReader(string commandText, CommandType commandType, List<SqlParameter> sqlParameters) {

			// Output parameters in the list are filled in only after the returned reader has been
			// closed.
			return InternalExecuteReader(sqlConnection => BuildCommand(commandText, sqlConnection, commandType, sqlParameters));
		}

		/// <summary>
		/// 使用指定的 <see cref="SqlCommand.CommandText"/> 作为命令文本，对连接执行 Transact-SQL 语句，并生成
		/// <see cref="SqlDataReader"/>。
		/// </summary>
		/// <remarks>
		/// 关闭 <see cref="SqlDataReader"/> 则将关闭此连接。
		/// </remarks>
		/// <param name="commandText">要对数据源执行的 Transact-SQL 语句或存储过程。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="sqlParameters">用于执行 SQL 命令的 <see cref="SqlParameter"/>。</param>
		/// <returns>所有行读取结束后会自动关闭连接的 <see cref="SqlDataReader"/>。</returns>
		public SqlDataReader ExecuteReader(string commandText, CommandType commandType, params SqlParameter[] sqlParameters) {

			return InternalExecuteReader(sqlConnection => BuildCommand(commandText, sqlConnection, commandType, sqlParameters));
		}

		#endregion

		#region 使用各种不同的重载方式对连接中的 DataSet 或 DataTable 中添加或刷新行。

		/// <summary>
		/// 对连接执行指定 <see cref="SqlCommand"/> 的 CommandText，并填充提供的 <see cref="DataSet"/>。
		/// </summary>
		/// <param name="dataSet">填充行的 <see cref="DataSet"/>。</param>
		/// <param name="selectCommand">用于检索数据的 <see cref="SqlCommand"/>。</param>
		/// <returns>成功地在 <i>dataSet</i> 中添加或刷新的行数。</returns>
		public int Fill(DataSet dataSet, SqlCommand selectCommand) {

			// Only the command is checked; the adapter uses the command's own connection, opening
			// and closing it around the fill if it is closed and leaving it open if the caller
			// already opened it.
			if (selectCommand == null) {
				throw new ArgumentNullException("selectCommand", "用于检索数据的 selectCommand 不能为 null 引用。");
			}

			// The result counts rows added or refreshed; existing rows are refreshed rather than
			// duplicated only when the target table has a primary key.
			return new SqlDataAdapter(selectCommand).Fill(dataSet);
		}

		/// <summary>
		/// 对连接执行指定 <see cref="SqlCommand"/> 的 CommandText，并填充提供的 <see cref="DataTable"/>。
		/// </summary>
		/// <param name="dataTable">填充行的 <see cref="DataTable"/>。</param>
		/// <param name="selectCommand">用于检索数据的 <see cref="SqlCommand"/>。</param>
		/// <returns>成功地在 <i>dataTable</i> 中添加或刷新的行数。</returns>
		public int Fill(DataTable dataTable, SqlCommand selectCommand) {

			if (selectCommand == null) {
				throw new ArgumentNullException("selectCommand", "用于检索数据的 selectCommand 不能为 null 引用。");
			}

			// Same rules as the DataSet form, but rows go straight into this table, with result
			// columns it lacks added to it.
			return new SqlDataAdapter(selectCommand).Fill(dataTable);
		}

		/// <summary>
		/// 对连接执行指定的 Transact-SQL 语句，并将结果添加到给定 <see cref="DataSet"/> 中或刷新已存在的结果。
		/// </summary>
		/// <param name="dataSet">用结果中的行填充的 <see cref="DataSet"/>。</param>
		/// <param name="commandText">在数据源上执行的 Transact-SQL 语句名称或可执行语句。</param>
		/// <returns>成功地在 <see cref="DataSet"/> 中添加或刷新的行数。</returns>
		public int Fill(DataSet dataSet, string commandText) {

			// Here the connection is already open when the adapter fills, so the adapter leaves it
			// open and the using block closes it afterwards.
			using (SqlConnection sqlConnection = InternalBuildConnection( )) {
				using (SqlCommand selectCommand = BuildCommand(commandText, sqlConnection)) {
					using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(selectCommand)) {
						return sqlDataAdapter.Fill(dataSet);
					}
				}
			}
		}

		/// <summary>
		/// 对连接执行指定的 Transact-SQL 语句，并将结果添加到给定 <see cref="DataTable"/> 中或刷新已存在的结果。
		/// </summary>
		/// <param name="dataTable">用结果中的行填充的 <see cref="DataTable"/>。</param>
		/// <param name="commandText">在数据源上执行的 Transact-SQL 语句名称或可执行语句。</param>
		/// <returns>成功地在 <see cref="DataTable"/> 中添加或刷新的行数。</returns>
		public int Fill(DataTable dataTable, string commandText) {

			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand selectCommand = BuildCommand(commandText, sqlConnection)) {
					using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(selectCommand)) {
						return sqlDataAdapter.Fill(dataTable);
					}
				}
			}
		}

		/// <summary>
		/// 通过使用指定的 SQL 命令信息和参数对连接执行 SQL 命令，并将结果添加到传入的 <see cref="DataSet"/> 中或刷新已存在的结果。
		/// </summary>
		/// <param name="dataSet">用结果中的行填充的 <see cref="DataSet"/>。</param>
		/// <param name="commandText">在数据源上执行的 Transact-SQL 语句名称或可执行语句。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="sqlParameters">用于执行 SQL 命令的 <see cref="SqlParameter"/>。</param>
		/// <returns>成功地在 <see cref="DataSet"/> 中添加或刷新的行数。</returns>
		public int Fill(DataSet dataSet, string commandText, CommandType commandType, List<SqlParameter> sqlParameters) {

			// A null list throws while the command is built, before anything is filled.
			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection, commandType, sqlParameters)) {
					using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand)) {
						return sqlDataAdapter.Fill(dataSet);
					}
				}
			}
		}

		/// <summary>
		/// 通过使用指定的 SQL 命令信息和参数对连接执行 SQL 命令，并将结果添加到传入的 <see cref="DataTable"/> 中或刷新已存在的结果。
		/// </summary>
		/// <param name="dataTable">用结果中的行填充的 <see cref="DataTable"/>。</param>
		/// <param name="commandText">在数据源上执行的 Transact-SQL 语句名称或可执行语句。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="sqlParameters">用于执行 SQL 命令的 <see cref="SqlParameter"/>。</param>
		/// <returns>成功地在 <see cref="DataTable"/> 中添加或刷新的行数。</returns>
		public int Fill(DataTable dataTable, string commandText, CommandType commandType, List<SqlParameter> sqlParameters) {

			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection, commandType, sqlParameters)) {
					using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand)) {
						return sqlDataAdapter.Fill(dataTable);
					}
				}
			}
		}

		/// <summary>
		/// 通过使用指定的 SQL 命令信息和参数对连接执行 SQL 命令，并将结果添加到传入的 <see cref="DataSet"/> 中或刷新已存在的结果。
		/// </summary>
		/// <param name="dataSet">用结果中的行填充的数据集。</param>
		/// <param name="commandText">在数据源上执行的 Transact-SQL 语句名称或可执行语句。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="sqlParameters">用于执行 SQL 命令的 <see cref="SqlParameter"/>。</param>
		/// <returns>成功地在 <see cref="DataSet"/> 中添加或刷新的行数。</returns>
		public int Fill(DataSet dataSet, string commandText, CommandType commandType, params SqlParameter[] sqlParameters) {

			// Uses the params form of BuildCommand, so the parameters may be given inline or left
			// out entirely.
			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection, commandType, sqlParameters)) {
					using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand)) {
						return sqlDataAdapter.Fill(dataSet);
					}
				}
			}
		}

		/// <summary>
		/// 通过使用指定的 SQL 命令信息和参数对连接执行 SQL 命令，并将结果添加到传入的 <see cref="DataTable"/> 中或刷新已存在的结果。
		/// </summary>
		/// <param name="dataTable">用结果中的行填充的数据表。</param>
		/// <param name="commandText">在数据源上执行的 Transact-SQL 语句名称或可执行语句。</param>
		/// <param name="commandType"><i>commandText</i> 属性的类型。</param>
		/// <param name="sqlParameters">用于执行 SQL 命令的 <see cref="SqlParameter"/>。</param>
		/// <returns>成功地在 <see cref="DataTable"/> 中添加或刷新的行数。</returns>
		public int Fill(DataTable dataTable, string commandText, CommandType commandType, params SqlParameter[] sqlParameters) {

			using (SqlConnection sqlConnection = InternalBuildConnection()) {
				using (SqlCommand sqlCommand = BuildCommand(commandText, sqlConnection, commandType, sqlParameters)) {
					using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand)) {
						return sqlDataAdapter.Fill(dataTable);
					}
				}
			}
		}

		#endregion

		#region 使用各种重载方式执行数据处理并更新连接中的数据源数据。

		/// <summary>
		/// 执行数据处理并更新连接中数据源的 SqlDataAdapter 的值。
		/// </summary>
		/// <remarks>
		/// <para>
		/// 当 <i>dataRows</i> 参数更新数据源时，<see cref="SqlDataAdapter.Update(DataRow[])"/> 调用 
		/// <see cref="SqlCommand.ExecuteNonQuery"/>，此调用将执行存储过程。该过程预期参数值从 DataRow 的列中获取，这
		/// 需要使用 SqlCommand.Parameters.Add(String, SqlDbType, Int32, String) 重载来将参数明确映射到 DataRow 列名。
		/// </para>
		/// <para>
		/// 根据 <see cref="DataRowState"/> 的值更改数据源中指定行的值。当作为数据源返回结果的 Transact-SQL 语句或存储过程中
		/// 的参数更改后应调用此方法。
		/// </para>
		/// <para>
		/// 执行 INSERT、UPDATE 或 DELETE 语句之前，会调用 <see cref="SqlDataAdapter.RowUpdating"/> 事件；
		/// 执行 INSERT、UPDATE 或 DELETE 语句之后，会调用 <see cref="SqlDataAdapter.RowUpdated"/> 事件。
		/// 这些事件允许在处理完毕之前或之后处理更新内容；如传播附加输出参数，等等。
		/// </para>
		/// <para>
		/// 提供者将检索数据源的必要信息，以生成同时适用于原始数据和当前数据的 INSERT、UPDATE 和 DELETE 语句。
		/// 因此，此方法仅适用于相对简单的数据源，如单个表；此方法在经过多层优化的数据源（如每个表的多重基表）应用时将失败。
		/// 如果指定 SelectCommand 的 SqlDataAdapter 在某个未指定关键信息的位置返回结果，则此方法也将失败。
		/// </para>
		/// </remarks>
		/// <param name="dataRows">一个 DataRow 数组（带有相应的 DataTableMapping）。</param>
		/// <param name="insertCommand">在数据源中插入记录时使用的 SQL 命令。</param>
		/// <param name="deleteCommand">在数据源中删除记录时使用的 SQL 命令。</param>
		/// <param name="updateCommand">在数据源中更新记录时使用的 SQL 命令。</param>
		/// <returns>成功更新 <i>DataSet</i> 中的行数。</returns>
		public int Update(DataRow[] dataRows, SqlCommand insertCommand, SqlCommand deleteCommand, SqlCommand updateCommand) {

			// The adapter routes each row by its RowState: Added rows to insertCommand, Modified
			// to updateCommand, Deleted to deleteCommand, and Unchanged rows are skipped. The
			// commands must already carry a connection, which the adapter opens and closes itself
			// if it is closed.
			return BuildDataAdapter(insertCommand, deleteCommand, updateCommand).Update(dataRows);
		}

		/// <summary>
		/// 执行数据处理并更新连接中数据源的 SqlDataAdapter 的值。
		/// </summary>
		/// <remarks>
		/// <para>
		/// 当 <i>dataTable</i> 参数更新数据源时，<see cref="SqlDataAdapter.Update(DataTable)"/> 调用 
		/// <see cref="SqlCommand.ExecuteNonQuery"/>，此调用将执行存储过程。该过程预期参数值从 DataRow 的列中获取，这
		/// 需要使用 SqlCommand.Parameters.Add(String, SqlDbType, Int32, String) 重载来将参数明确映射到 DataRow 列名。
		/// </para>
		/// <para>
		/// 根据 <see cref="DataRowState"/> 的值更改数据源中指定行的值。当作为数据源返回结果的 Transact-SQL 语句或存储过程中
		/// 的参数更改后应调用此方法。
		/// </para>
		/// <para>
		/// 执行 INSERT、UPDATE 或 DELETE 语句之前，会调用 <see cref="SqlDataAdapter.RowUpdating"/> 事件；
		/// 执行 INSERT、UPDATE 或 DELETE 语句之后，会调用 <see cref="SqlDataAdapter.RowUpdated"/> 事件。
		/// 这些事件允许在处理完毕之前或之后处理更新内容；如传播附加输出参数，等等。
		/// </para>
		/// <para>
		/// 提供者将检索数据源的必要信息，以生成同时适用于原始数据和当前数据的 INSERT、UPDATE 和 DELETE 语句。
		/// 因此，此方法仅适用于相对简单的数据源，如单个表；此方法在经过多层优化的数据源（如每个表的多重基表）应用时将失败。
		/// 如果指定 SelectCommand 的 SqlDataAdapter 在某个未指定关键信息的位置返回结果，则此方法也将失败。
		/// </para>
		/// </remarks>
		/// <param name="dataTable">一个 <see cref="DataTable"/>，用于更新数据源。</param>
		/// <param name="insertCommand">在数据源中插入记录时使用的 SQL 命令。</param>
		/// <param name="deleteCommand">在数据源中删除记录时使用的 SQL 命令。</param>
		/// <param name="updateCommand">在数据源中更新记录时使用的 SQL 命令。</param>
		/// <returns>成功更新 <i>dataTable</i> 中的行数。</returns>
		public int Update(DataTable dataTable, SqlCommand insertCommand, SqlCommand deleteCommand, SqlCommand updateCommand) {

			// Works on the rows of one table; the adapter has no SelectCommand and no command
			// builder, so no SQL is generated and only the three given commands run.
			return BuildDataAdapter(insertCommand, deleteCommand, updateCommand).Update(dataTable);
		}

		/// <summary>
		/// 执行数据处理并更新连接中数据源的 SqlDataAdapter 的值。
		/// </summary>
		/// <remarks>
		/// <para>
		/// 当 <i>dataSet</i> 参数更新数据源时，<see cref="SqlDataAdapter.Update(DataSet)"/> 调用 
		/// <see cref="SqlCommand.ExecuteNonQuery"/>，此调用将执行存储过程。该过程预期参数值从 DataRow 的列中获取，这
		/// 需要使用 SqlCommand.Parameters.Add(String, SqlDbType, Int32, String) 重载来将参数明确映射到 DataRow 列名。
		/// </para>
		/// <para>
		/// 根据 <see cref="DataRowState"/> 的值更改数据源中指定行的值。当作为数据源返回结果的 Transact-SQL 语句或存储过程中
		/// 的参数更改后应调用此方法。
		/// </para>
		/// <para>
		/// 执行 INSERT、UPDATE 或 DELETE 语句之前，会调用 <see cref="SqlDataAdapter.RowUpdating"/> 事件；
		/// 执行 INSERT、UPDATE 或 DELETE 语句之后，会调用 <see cref="SqlDataAdapter.RowUpdated"/> 事件。
		/// 这些事件允许在处理完毕之前或之后处理更新内容；如传播附加输出参数，等等。
		/// </para>
		/// <para>
		/// 提供者将检索数据源的必要信息，以生成同时适用于原始数据和当前数据的 INSERT、UPDATE 和 DELETE 语句。
		/// 因此，此方法仅适用于相对简单的数据源，如单个表；此方法在经过多层优化的数据源（如每个表的多重基表）应用时将失败。
		/// 如果指定 SelectCommand 的 SqlDataAdapter 在某个未指定关键信息的位置返回结果，则此方法也将失败。
		/// </para>
		/// </remarks>
		/// <param name="dataSet">用来更新数据源的 <see cref="DataSet"/>。</param>
		/// <param name="insertCommand">在数据源中插入记录时使用的 SQL 命令。</param>
		/// <param name="deleteCommand">在数据源中删除记录时使用的 SQL 命令。</param>
		/// <param name="updateCommand">在数据源中更新记录时使用的 SQL 命令。</param>
		/// <returns>成功更新 <i>DataSet</i> 中的行数。</returns>
		public int Update(DataSet dataSet, SqlCommand insertCommand, SqlCommand deleteCommand, SqlCommand updateCommand) {

			// With no table mappings set, the adapter saves the DataTable named Table in this
			// DataSet, so the changed rows must live there; a DataSet without that table makes
			// Update throw.
			return BuildDataAdapter(insertCommand, deleteCommand, updateCommand).Update(dataSet);
		}

		#endregion

		#region 数据库访问内部支持方法

		/// <summary>
		/// Every private caller relies on the connection being open on return, which is why
		/// SqlCommand and SqlDataAdapter find it ready to use.
		/// </summary>
		private SqlConnection InternalBuildConnection() {

			SqlConnection sqlConnection = new SqlConnection(connectionString);
			sqlConnection.Open();

			return sqlConnection;
		}

		/// <summary>
		/// Runs the command that build makes on a new open connection and hands the connection to the
		/// returned reader (CommandBehavior.CloseConnection). Disposing the command on return leaves
		/// the reader usable; if building or executing throws, the connection is disposed here.
		/// </summary>
		private SqlDataReader InternalExecuteReader(Func<SqlConnection, SqlCommand> build) {

			SqlConnection sqlConnection = InternalBuildConnection();
			try {
				using (SqlCommand sqlCommand = build(sqlConnection)) {
					return sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
				}
			} catch {
				sqlConnection.Dispose();
				throw;
			}
		}

		private static SqlCommand BuildCommand(string commandText, SqlConnection sqlConnection) {

			// Validation comes first, so empty text fails before any SqlCommand is created.
			VerifyCommandText(commandText);

			return new SqlCommand(commandText, sqlConnection);
		}

		private static SqlCommand BuildCommand(string commandText, SqlConnection sqlConnection, CommandType commandType, List<SqlParameter> sqlParameters) {

			VerifyCommandText(commandText);

			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection;
			sqlCommand.CommandType = commandType;
			sqlCommand.CommandText = commandText;
			// Parameters are added one by one in list order; a null list throws here.
			foreach (SqlParameter sqlParameter in sqlParameters) {
				sqlCommand.Parameters.Add(sqlParameter);
			}

			return sqlCommand;
		}

		private static SqlCommand BuildCommand(string commandText, SqlConnection sqlConnection, CommandType commandType, params SqlParameter[] sqlParameters) {

			VerifyCommandText(commandText);

			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection;
			sqlCommand.CommandType = commandType;
			sqlCommand.CommandText = commandText;
			// AddRange adds the whole array in order; an empty array adds nothing.
			sqlCommand.Parameters.AddRange(sqlParameters);

			return sqlCommand;
		}

		/// <summary>
		/// Whitespace-only text passes this check and fails at the server instead.
		/// </summary>
		private static void VerifyCommandText(string commandText) {

			// Null and the empty string are both reported as ArgumentNullException, not
			// ArgumentException.
			if (commandText == null || commandText.Length == 0) {
				throw new ArgumentNullException("commandText", "要对数据源执行的命令文本不能是 null 引用或 string.Empty 字符串。");
			}
		}

		/// <summary>
		/// Every command is required so the adapter can handle any mix of row states; checks run in
		/// the order insert, delete, update, so the exception names the first missing one.
		/// </summary>
		private static SqlDataAdapter BuildDataAdapter(SqlCommand insertCommand, SqlCommand deleteCommand, SqlCommand updateCommand) {

			if (insertCommand == null) {
				throw new ArgumentNullException("insertCommand", "用于更新数据源的 insertCommand 不能为 null 引用。");
			}

			if (deleteCommand == null) {
				throw new ArgumentNullException("deleteCommand", "用于更新数据源的 deleteCommand 不能为 null 引用。");
			}

			if (updateCommand == null) {
				throw new ArgumentNullException("updateCommand", "用于更新数据源的 updateCommand 不能为 null 引用。");
			}

			// The adapter gets no SelectCommand; Update does not need one when all three change
			// commands are set.
			return new SqlDataAdapter() {
				InsertCommand = insertCommand,
				DeleteCommand = deleteCommand,
				UpdateCommand = updateCommand,
			};
		}

		#endregion

		#endregion
	}

}
