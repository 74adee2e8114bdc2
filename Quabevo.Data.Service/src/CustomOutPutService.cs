/*
 * Passes print-template saves, deletes and lookups by module type straight to the repository,
 * adding one rule: GetCustomPrintTemplate returns the template from GetDefaultCustomPrintTemplate
 * when one exists and otherwise falls back to GetDBDefaultCustomPrintTemplate.
 */
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;

namespace Quabevo.Data.Service
{
    public class CustomOutPutService : ICustomOutPutService
    {
        private ICustomOutPutRepository customOutPutRepository;

        public CustomOutPutService(ICustomOutPutRepository _customOutPutRepository)
        {
            customOutPutRepository = _customOutPutRepository;
        }

        public void InsertPrintTemplate(PrintTemplateInfo _printTemplate)
        {
            customOutPutRepository.InsertPrintTemplate(_printTemplate);
        }

        public void UpdatePrintTemplate(PrintTemplateInfo _printTemplate)
        {
            customOutPutRepository.UpdatePrintTemplate(_printTemplate);
        }

        public void DeletePrintTemplate(PrintTemplateInfo _printTemplate)
        {
            customOutPutRepository.DeletePrintTemplate(_printTemplate);
        }

        public PrintTemplateInfo GetDefaultCustomPrintTemplate(string ModuleType)
        {
            return customOutPutRepository.GetDefaultCustomPrintTemplate(ModuleType);
        }

        public PrintTemplateInfo GetDBDefaultCustomPrintTemplate(string ModuleType)
        {
            return customOutPutRepository.GetDBDefaultCustomPrintTemplate(ModuleType);
        }
         

        public PrintTemplateInfo GetCustomPrintTemplate(string ModuleType)
        {
            // A non-null first lookup wins; if both lookups return null, this method returns null
            // too.
            PrintTemplateInfo template = GetDefaultCustomPrintTemplate(ModuleType);
            if (template != null)
            {
                return template;
            }
            template = GetDBDefaultCustomPrintTemplate(ModuleType);
            return template;
        }

        /// <summary>
        /// Overload that deletes by template name instead of by entity, passing the name to the
        /// repository.
        /// </summary>
        public void DeletePrintTemplate(string TemplateName)
        {
            customOutPutRepository.DeletePrintTemplate(TemplateName);
        }
    }
}
