/*
 * Memory grid for the variable named "g_sCustomer"; UCMemory does all the editing, checking and
 * saving for that name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ApplicationConfigurationTool.src.ConfigurationPanel.Memory;

namespace ApplicationConfigurationTool.src.ConfigurationPanel.Memory.Customer
{
    class UCCustomerMemory : UCMemory
    {
        public UCCustomerMemory(ATA5702 config, LogPanel.UCLogPanel logPanel) : base(config, logPanel, "g_sCustomer")
        {
        }
    }
}
