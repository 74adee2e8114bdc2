/*
 * Holds one index comparison outcome: the source and target DbObjectInfo compared and an integer
 * ErrorType. All are plain get/set properties without validation, and a new instance has null
 * infos and ErrorType 0.
 */
namespace Quabevo.Core.Common.Helpers
{
    public class IndexCompareResult
    {
        private DbObjectInfo m_SourceInfo;
        private DbObjectInfo m_TargetInfo;
        private int m_ErrorType;

        public IndexCompareResult()
        {
        }

        public DbObjectInfo SourceInfo
        {
            set { m_SourceInfo = value; }
            get { return m_SourceInfo; }
        }

        public DbObjectInfo TargetInfo
        {
            set { m_TargetInfo = value; }
            get { return m_TargetInfo; }
        }

        /// <summary>
        /// 只存在、类型不一致
        /// </summary>
        public int ErrorType
        {
            set { m_ErrorType = value; }
            get { return m_ErrorType; }
        }
    }
}
