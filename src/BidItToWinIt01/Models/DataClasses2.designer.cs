#pragma warning disable 1591

namespace BidItToWinIt01.Models
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="Database1")]
	public partial class DataClasses2DataContext : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    #endregion
		
		public DataClasses2DataContext() : 
				base(global::System.Configuration.ConfigurationManager.ConnectionStrings["Database1ConnectionString"].ConnectionString, mappingSource)
		{
			OnCreated();
		}
		
		public DataClasses2DataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public DataClasses2DataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public DataClasses2DataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public DataClasses2DataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public System.Data.Linq.Table<prodinfo> prodinfos
		{
			get
			{
				return this.GetTable<prodinfo>();
			}
		}
		
		public System.Data.Linq.Table<user_prod> user_prods
		{
			get
			{
				return this.GetTable<user_prod>();
			}
		}
		
		public System.Data.Linq.Table<userinfo> userinfos
		{
			get
			{
				return this.GetTable<userinfo>();
			}
		}
		
		public System.Data.Linq.Table<admininfo> admininfos
		{
			get
			{
				return this.GetTable<admininfo>();
			}
		}
		
		public System.Data.Linq.Table<request> requests
		{
			get
			{
				return this.GetTable<request>();
			}
		}
	}
	
	[Table(Name="dbo.prodinfo")]
	public partial class prodinfo
	{
		[Column(IsPrimaryKey=true, IsDbGenerated=true)] public int Id { get; set; }
		[Column] public string prodname { get; set; }
		[Column] public int prodprice { get; set; }
		[Column] public string imgpath { get; set; }
		[Column] public string date { get; set; }
		[Column] public string prod_description { get; set; }
		[Column] public string end_date { get; set; }
	}
	
	[Table(Name="dbo.user_prod")]
	public partial class user_prod
	{
		[Column(IsPrimaryKey=true, IsDbGenerated=true)] public int Id { get; set; }
		[Column] public int uid { get; set; }
		[Column] public int pid { get; set; }
	}
	
	[Table(Name="dbo.userinfo")]
	public partial class userinfo
	{
		[Column(IsPrimaryKey=true, IsDbGenerated=true)] public int Id { get; set; }
		[Column] public string username { get; set; }
		[Column] public string password { get; set; }
	}
	
	[Table(Name="dbo.admininfo")]
	public partial class admininfo
	{
		[Column(IsPrimaryKey=true, IsDbGenerated=true)] public int Id { get; set; }
		[Column] public string username { get; set; }
		[Column] public string password { get; set; }
	}
	
	[Table(Name="dbo.request")]
	public partial class request
	{
		[Column(IsPrimaryKey=true, IsDbGenerated=true)] public int Id { get; set; }
		[Column] public int uid { get; set; }
		[Column] public string prodname { get; set; }
		[Column] public int prodprice { get; set; }
		[Column] public string imgpath { get; set; }
		[Column] public string date { get; set; }
		[Column] public string prod_description { get; set; }
		[Column] public string end_date { get; set; }
	}
}
#pragma warning restore 1591
