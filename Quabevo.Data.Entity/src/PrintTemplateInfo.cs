/*
 * Models print templates both as JSON from the server, where list and detail responses carry them
 * under "data", and as rows of the local PRINT_TEMPLATE table through a Dapper mapper. The
 * server's integer isDefault flag, compared against the PrintTemplateDefaultType constants, drives
 * IsDefault, IsCustomDefault and the display name. SetPrintTemplate builds an entry from a
 * template file on disk. AbTemplatePath resolves that entry's relative path under the document
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.ProductInfo;
using DapperExtensions.Mapper;
using Newtonsoft.Json;
using System.IO;

namespace Quabevo.Data.Entity
{
	public class QuabevoCustomPrintListResponse : QuabevoResponseInfoBase
	{
		[JsonProperty("data")]
		public IList<PrintTemplateInfo> Infos { get; set; }
	}

	public class QuabevoCustomPrintDetailResponse : QuabevoResponseInfoBase
	{
		[JsonProperty("data")]
		public PrintTemplateInfo Info { get; set; }
	}

	public class PrintTemplateInfo : NotifyEntity
	{
		/// <summary>
		/// Writes the backing fields directly, so building an entry this way raises no change
		/// notifications.
		/// </summary>
		public PrintTemplateInfo(string moduletype, string templateName, string templatePath)
		{
			_moduletype = moduletype;
			_templateName = templateName;
			_templatePath = templatePath;
		}

		public PrintTemplateInfo()
		{
		}

		/// <summary>
		/// 模块类型
		/// </summary>
		private string _moduletype;

		[JsonProperty("paramModule")]
		public string Module
		{
			get { return _moduletype; }
			set
			{
				_moduletype = value;
				NotifyOfPropertyChange(() => Module);
			}
		}

		/// <summary>
		/// 模板名称
		/// </summary>
		private string _templateName;

		[JsonProperty("templateName")]
		public string TemplateName
		{
			get { return _templateName; }
			set
			{
				_templateName = value;
				NotifyOfPropertyChange(() => TemplateName);
				// DispalyTemplateName is built from TemplateName, so its bindings are told to
				// refresh as well.
				NotifyOfPropertyChange(() => DispalyTemplateName);
			}
		}

		/// <summary>显示在主账号下的模板名.
		/// </summary>
		public string DispalyTemplateName
		{
			get
			{
				// Only custom-default templates get the localized "DefaultBracket" text appended;
				// system templates and templates with flag 2 show the bare name.
				if (IsCustomDefault)
				{
					return TemplateName + LanguageReader.GetValue("DefaultBracket");
				}
				return TemplateName;
			}
		}

		/// <summary>
		/// 模板路径
		/// </summary>
		private string _templatePath;

		[JsonProperty("templatePath")]
		public string TemplatePath
		{
			get { return _templatePath; }
			set
			{
				_templatePath = value;
				NotifyOfPropertyChange(() => TemplatePath);
			}
		}

		private bool _isDefault;

		/// <summary>
		/// 是否是系统模板
		/// </summary>
		public bool IsDefault
		{
			get { return IsDefaultOfServer == PrintTemplateDefaultType.System; }
			// Setting true stores System (1). Setting false turns only a System flag into
			// CustomDefault (0). For example, a flag of 2 stays 2.
			private set
			{
				if (value)
					IsDefaultOfServer = PrintTemplateDefaultType.System;
				else if (IsDefaultOfServer == PrintTemplateDefaultType.System)
					IsDefaultOfServer = PrintTemplateDefaultType.CustomDefault;
			}
		}

		/// <summary>
		/// 是否是自定义模板更改名而成的系统模板
		/// </summary>
		public bool IsCustomDefault
		{
			get
			{
				// Needs both flag 0 and a name without the localized "SystemTemplate" text. A
				// flag-0 template whose name contains that text reads false, so it shows no
				// default bracket.
				return !TemplateName.Contains(LanguageReader.GetValue("SystemTemplate")) && IsDefaultOfServer == PrintTemplateDefaultType.CustomDefault;
			}
		}


		/// <summary>
		/// 是否是系统模板
		/// </summary>
		[JsonProperty("isDefault")]
		public int IsDefaultOfServer { get; set; }


		/// <summary>
		/// (替换ip)快速打印使用的路径
		/// </summary>
		[JsonIgnore]
		public string AbTemplatePath
		{
			get
			{
				// TemplatePath is relative and resolved under UrlHelper.DocumentPath; an absolute
				// TemplatePath makes Path.Combine return it unchanged.
				return Path.Combine(UrlHelper.DocumentPath, TemplatePath);
			}
		}

		public bool IsNew { get; set; }

		public override string ToString()
		{
			return DispalyTemplateName ?? TemplateName;
		}

		public override void ResetObservableCollection()
		{
		}

		public static PrintTemplateInfo SetPrintTemplate(FileInfo file, string moduleType, string ext)
		{
			// Module, TemplateName and TemplatePath go through their setters here, so the
			// initializer raises their notifications.
			return new PrintTemplateInfo
			{
				Module = moduleType,
				TemplateName = file.Name.Replace(ext, ""),
				TemplatePath = Path.Combine(string.Format(@"QuabevoData\Template"), moduleType.Split('_')[0], file.Name),
				AddedTime = file.CreationTime
			};
		}
	}

	/// <summary>自定义显示模板
	/// </summary>
	public class CustPrintTemplateMapper : ClassMapper<PrintTemplateInfo>
	{
		public CustPrintTemplateMapper()
		{
			Table("PRINT_TEMPLATE");

			// With KeyType.Identity, DapperExtensions leaves Id for the database to generate on
			// insert.
			Map(f => f.Id).Column("Id").Key(KeyType.Identity);
			Map(f => f.IsDeleted).Column("IsDeleted");
			Map(f => f.AddedTime).Column("AddedTime");
			Map(f => f.UpdatedTime).Column("UpdatedTime");
			Map(f => f.Module).Column("Module");
			Map(f => f.TemplateName).Column("TemplateName");
			Map(f => f.TemplatePath).Column("TemplatePath");
			// IsDefault is computed from IsDefaultOfServer, so the stored column reflects only
			// whether the server flag equals System.
			Map(f => f.IsDefault).Column("IsDefault");
		}
	}

	/// <summary>
	/// Holds int values that are compared directly with IsDefaultOfServer.
	/// </summary>
	public class PrintTemplateDefaultType
	{
		/// <summary>为1表示系统默认
		/// </summary>
		public static readonly int System = 1;

		/// <summary>为0表示通过更改系统模板名称而成的系统模板
		/// </summary>
		public static readonly int CustomDefault = 0;

		/// <summary>为2表示通过复制系统模板而成的非系统默认模板
		/// </summary>
		public static readonly int CustomNonDefault = 2;
	}
}
