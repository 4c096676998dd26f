/*
 * Clicks a button from code through the Invoke pattern of its UI Automation peer, the same route
 * an automation client uses, rather than raising Click directly.
 */
namespace Jalrelio.Windows.Controls.Primitives
{
    using System;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls.Primitives;
    public static class ButtonBaseExtensions
    {
        public static void PerformClick<T>(this T buttonBase)
            where T : ButtonBase
        {
            if (buttonBase == null)
            {
                throw new ArgumentNullException("buttonBase");
            }
            AutomationPeer automationPeer = UIElementAutomationPeer.CreatePeerForElement(buttonBase);
            // Throws a plain Exception naming the type of the control when the element supplies no
            // automation peer.
            if (automationPeer == null)
            {
                throw new Exception(String.Format("未能创建与此 {0} 关联的 System.Windows.Automation.Peers.UIElementAutomationPeer。", buttonBase.GetType().FullName));
            }
            IInvokeProvider invokeProvider = automationPeer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
            // A peer that offers other patterns but not Invoke ends up here and also throws.
            if (invokeProvider == null)
            {
                throw new Exception(String.Format("未能创建与此 {0} 关联的 System.Windows.Automation.Provider.IInvokeProvider 控件模式接口相对应的值。", buttonBase.GetType().FullName));
            }
            invokeProvider.Invoke();
        }
    }
}
