/*
 * Reports a system-number clash for a module. Message is overridden with text that names the
 * module through ModuleConfig.ModuleChsName and asks the user to reopen the new-record page. The
 * module and the raw number are kept only in DetailMessage and the read-only properties.
 */
using System;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public class PrimaryNumConflictException : Exception
    {
        private readonly SystemModule _module;
        private readonly string _primaryNum;

        public PrimaryNumConflictException(SystemModule module, string primaryNum)
        {
            _module = module;
            _primaryNum = primaryNum;
        }

        public override string Message
        {
            get
            {
                // This user-facing text leaves out the number itself; DetailMessage carries it for
                // diagnosis.
                return
                    string.Format("{0}系统编号异常，无法新建。请关闭该新建页后重新新建。", ModuleConfig.ModuleChsName[this._module]);
            }
        }

        public string DetailMessage
        {
            get
            {
                return string.Format("module: {0}  primaryNum: {1}", this.Module.ToString(), this.PrimaryNum);
            }
        }

        public SystemModule Module
        {
            get { return _module; }
        }

        public string PrimaryNum
        {
            get { return _primaryNum; }
        }
    }
}
