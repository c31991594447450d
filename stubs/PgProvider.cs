// Stand-in: a small Entity Framework 6 provider for PostgreSQL over Npgsql. It replaces an EF6 provider
// package for PostgreSQL, which the package registry here does not serve. It knows the store types
// int4, text and timestamp and writes SQL for the command trees that EntityRepository's queries and
// saves produce; every value becomes a command parameter.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;

namespace Stubs
{
    public class PgServices : DbProviderServices
    {
        public static readonly PgServices Instance = new PgServices();

        /// <summary>
        /// Returns the fixed token "15" without reading the connection, whereas a full PostgreSQL
        /// provider derives the token from the server it is connected to.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new PgManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            foreach (var p in commandTree.Parameters)
            {
                var kind = ((PrimitiveType)p.Value.EdmType).PrimitiveTypeKind;
                command.Parameters.Add(new NpgsqlParameter { ParameterName = p.Key, DbType = (DbType)Enum.Parse(typeof(DbType), kind.ToString()) });
            }
            command.CommandText = new PgSql(command, providerManifest).Write(commandTree);
            return CreateCommandDefinition(command);
        }
    }

    public class PgManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Declares only the store types int4, timestamp and text, whereas a full PostgreSQL
        /// provider also maps types such as boolean, numeric, bytea and uuid.
        /// </summary>
        const string Xml = "<ProviderManifest Namespace=\"Npgsql\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\"><Types>"
            + "<Type Name=\"int4\" PrimitiveTypeKind=\"Int32\" />"
            + "<Type Name=\"timestamp\" PrimitiveTypeKind=\"DateTime\"><FacetDescriptions><Precision DefaultValue=\"6\" Constant=\"true\" /></FacetDescriptions></Type>"
            + "<Type Name=\"text\" PrimitiveTypeKind=\"String\"><FacetDescriptions><MaxLength DefaultValue=\"1073741823\" Constant=\"true\" />"
            + "<Unicode DefaultValue=\"true\" Constant=\"true\" /><FixedLength DefaultValue=\"false\" Constant=\"true\" /></FacetDescriptions></Type>"
            + "</Types></ProviderManifest>";

        static readonly Dictionary<PrimitiveTypeKind, string> StoreNames = new Dictionary<PrimitiveTypeKind, string>
        {
            { PrimitiveTypeKind.Int32, "int4" }, { PrimitiveTypeKind.DateTime, "timestamp" }, { PrimitiveTypeKind.String, "text" }
        };

        public PgManifest() : base(XmlReader.Create(new StringReader(Xml))) { }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            // Any store type other than these three makes Single throw here. Likewise, in
            // GetStoreType any other EDM kind makes the dictionary indexer throw, where a full
            // provider would map it.
            var kind = StoreNames.Single(n => n.Value == storeType.EdmType.Name).Key;
            var edm = PrimitiveType.GetEdmPrimitiveType(kind);
            return kind == PrimitiveTypeKind.String ? TypeUsage.CreateStringTypeUsage(edm, true, false) : TypeUsage.CreateDefaultTypeUsage(edm);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var name = StoreNames[((PrimitiveType)edmType.EdmType).PrimitiveTypeKind];
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[name]);
        }

        /// <summary>
        /// Throws for every information type, so the store schema and mapping XML that a full
        /// provider returns here are not available.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            escapeCharacter = '\\';
            return true;
        }

        public override string EscapeLikeArgument(string argument)
        {
            return argument.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
        }
    }

    /// <summary>Writes PostgreSQL for one command tree; each relational node becomes a sub-select.</summary>
    class PgSql
    {
        readonly NpgsqlCommand command;
        readonly DbProviderManifest manifest;
        readonly Dictionary<string, string> groupVariables = new Dictionary<string, string>();

        public PgSql(NpgsqlCommand command, DbProviderManifest manifest)
        {
            this.command = command;
            this.manifest = manifest;
        }

        public string Write(DbCommandTree tree)
        {
            if (tree is DbQueryCommandTree)
                return Sql(((DbQueryCommandTree)tree).Query);
            if (tree is DbInsertCommandTree)
            {
                var insert = (DbInsertCommandTree)tree;
                var clauses = insert.SetClauses.Cast<DbSetClause>();
                return "INSERT INTO " + Target(insert.Target)
                    + " (" + string.Join(", ", clauses.Select(Column)) + ")"
                    + " VALUES (" + string.Join(", ", clauses.Select(c => Sql(c.Value))) + ")" + Returning(insert.Returning);
            }
            if (tree is DbUpdateCommandTree)
            {
                var update = (DbUpdateCommandTree)tree;
                return "UPDATE " + Target(update.Target) + " SET "
                    + string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(c => Column(c) + " = " + Sql(c.Value)))
                    + " WHERE " + Sql(update.Predicate) + Returning(update.Returning);
            }
            var delete = (DbDeleteCommandTree)tree;
            return "DELETE FROM " + Target(delete.Target) + " WHERE " + Sql(delete.Predicate);
        }

        string Target(DbExpressionBinding target)
        {
            return Quote(((DbScanExpression)target.Expression).Target.Name) + " AS " + Quote(target.VariableName);
        }

        static string Column(DbSetClause clause)
        {
            return Quote(((DbPropertyExpression)clause.Property).Property.Name);
        }

        string Returning(DbExpression returning)
        {
            return returning == null ? "" : " RETURNING " + Columns((DbNewInstanceExpression)returning);
        }

        string Columns(DbNewInstanceExpression row)
        {
            var names = ((RowType)row.ResultType.EdmType).Properties;
            return string.Join(", ", row.Arguments.Select((a, i) => Sql(a) + " AS " + Quote(names[i].Name)));
        }

        string From(DbExpression input, string variableName)
        {
            var scan = input as DbScanExpression;
            return " FROM " + (scan != null ? Quote(scan.Target.Name) : "(" + Sql(input) + ")") + " AS " + Quote(variableName);
        }

        static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        string Parameter(object value)
        {
            var p = command.CreateParameter();
            p.ParameterName = "p" + command.Parameters.Count;
            p.Value = value;
            command.Parameters.Add(p);
            return "@" + p.ParameterName;
        }

        static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.Equals, " = " }, { DbExpressionKind.NotEquals, " <> " }, { DbExpressionKind.LessThan, " < " },
            { DbExpressionKind.LessThanOrEquals, " <= " }, { DbExpressionKind.GreaterThan, " > " },
            { DbExpressionKind.GreaterThanOrEquals, " >= " }, { DbExpressionKind.And, " AND " }, { DbExpressionKind.Or, " OR " }
        };

        string Sql(DbExpression e)
        {
            if (e is DbBinaryExpression && Operators.ContainsKey(e.ExpressionKind))
                return "(" + Sql(((DbBinaryExpression)e).Left) + Operators[e.ExpressionKind] + Sql(((DbBinaryExpression)e).Right) + ")";
            // Only the expression kinds listed below are written, and any other kind, such as
            // joins, sorting or arithmetic, throws NotSupportedException, where a full provider's
            // SQL generator handles them.
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return "SELECT *" + From(e, "Extent");
                case DbExpressionKind.Filter:
                    var filter = (DbFilterExpression)e;
                    return "SELECT *" + From(filter.Input.Expression, filter.Input.VariableName) + " WHERE " + Sql(filter.Predicate);
                case DbExpressionKind.Project:
                    var project = (DbProjectExpression)e;
                    var row = project.Projection as DbNewInstanceExpression;
                    return "SELECT " + (row != null ? Columns(row) : Sql(project.Projection)) + From(project.Input.Expression, project.Input.VariableName);
                case DbExpressionKind.Limit:
                    return Sql(((DbLimitExpression)e).Argument) + " LIMIT " + Sql(((DbLimitExpression)e).Limit);
                // Writes only the aggregates and no GROUP BY clause, so results are right only for
                // groupings without keys, such as a plain count, while a full provider emits the
                // keys and GROUP BY.
                case DbExpressionKind.GroupBy:
                    var group = (DbGroupByExpression)e;
                    groupVariables[group.Input.GroupVariableName] = group.Input.VariableName;
                    var names = ((RowType)((CollectionType)group.ResultType.EdmType).TypeUsage.EdmType).Properties;
                    var aggregates = group.Aggregates.Select((a, i) => "CAST(" + ((DbFunctionAggregate)a).Function.Name.ToUpperInvariant()
                        + "(" + (a.Arguments.Count == 0 ? "*" : Sql(a.Arguments[0])) + ") AS " + StoreType(a.ResultType) + ") AS " + Quote(names[i].Name));
                    return "SELECT " + string.Join(", ", aggregates)
                        + From(group.Input.Expression, group.Input.VariableName);
                case DbExpressionKind.VariableReference:
                    var name = ((DbVariableReferenceExpression)e).VariableName;
                    return Quote(groupVariables.ContainsKey(name) ? groupVariables[name] : name);
                case DbExpressionKind.Property:
                    return Sql(((DbPropertyExpression)e).Instance) + "." + Quote(((DbPropertyExpression)e).Property.Name);
                case DbExpressionKind.Not:
                    return "(NOT " + Sql(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + Sql(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Like:
                    var like = (DbLikeExpression)e;
                    return "(" + Sql(like.Argument) + " LIKE " + Sql(like.Pattern)
                        + (like.Escape is DbNullExpression ? "" : " ESCAPE " + Sql(like.Escape)) + ")";
                case DbExpressionKind.Constant:
                    return Parameter(((DbConstantExpression)e).Value);
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.Cast:
                    return "CAST(" + Sql(((DbCastExpression)e).Argument) + " AS " + StoreType(e.ResultType) + ")";
                default:
                    throw new NotSupportedException("PgSql: " + e.ExpressionKind);
            }
        }

        string StoreType(TypeUsage edmType)
        {
            return manifest.GetStoreType(edmType).EdmType.Name;
        }
    }
}
