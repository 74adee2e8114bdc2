/*
 * Holds only a private constructor, so no code outside the class can create an instance.
 */
using Quabevo.Core.Container;
using Quabevo.Special.Theme.Views;
using System.Windows;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Service;

namespace Quabevo.View
{
    public class InquireBillHelper
    {
        private InquireBillHelper() { }  
    }
}
