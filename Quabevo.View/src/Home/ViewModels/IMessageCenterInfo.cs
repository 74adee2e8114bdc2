/*
 * Contract shared by the home message-center items, each identified by a bill number.
 */
using System;

namespace Quabevo.View.Home.ViewModels
{
    public interface IMessageCenterInfo
    {
        String BillNo { get; set; }

    }
}
