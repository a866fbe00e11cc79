/*
 * Checks that the payment server adapter's Initialize reports each bad input as a
 * PaymentServerInitializationException whose message names the problem. The cases are a null node,
 * a null network indicator, a node that is not the PaymentServer section, a missing setting, an
 * unreadable value and an empty public key. Each case starts from a fresh copy of the adapter's
 * node, loaded from the service config in the harness's bin folder, so only one thing is wrong at
 * a time.
 */
using System.Xml;
using BeldeTix;
using IxteFen;
using NordeZa;
using Xunit;

namespace Payment.Tests
{
    public class BeldeTixTests
    {
        /// <summary>
        /// Network indicator that always reports the network as available, so the node alone
        /// decides the outcome.
        /// </summary>
        private class Network : INetworkIndicator
        {
            public bool NetworkAvailable { get { return true; } }
        }

        /// <summary>The adapter's node of the shipped service config (bin/), changed by the test.</summary>
        private static XmlElement ShippedNode()
        {
            XmlDocument config = new XmlDocument();
            config.Load(System.IO.Path.Combine(Service.Tests.ServiceHarness.BinFolder, "QuavovelService.exe.config"));
            return (XmlElement)config.SelectSingleNode("configuration/Quavovel/Adapters/PaymentServer");
        }

        [Fact]
        public void EachMissingOrUnreadableSettingIsAnInitializationError()
        {
            Assert.Contains("пустой узел", Assert.Throws<PaymentServerInitializationException>(delegate { new PaymentServerAdapter().Initialize(null, new Network()); }).Message);
            Assert.Contains("пустой индикатор", Assert.Throws<PaymentServerInitializationException>(delegate { new PaymentServerAdapter().Initialize(ShippedNode(), null); }).Message);

            XmlElement node = ShippedNode();
            // The parent is the Adapters node, which Initialize rejects because it is not the
            // PaymentServer section.
            Assert.Contains("раздел PaymentServer", Assert.Throws<PaymentServerInitializationException>(delegate { new PaymentServerAdapter().Initialize(node.ParentNode, new Network()); }).Message);
            node.RemoveChild(node["SleepTimeout"]);
            Assert.Contains("параметр с именем SleepTimeout", Assert.Throws<PaymentServerInitializationException>(delegate { new PaymentServerAdapter().Initialize(node, new Network()); }).Message);

            node = ShippedNode();
            node["SenderId"].InnerText = "terminal";
            Assert.Equal("Ошибка чтения параметра.", Assert.Throws<PaymentServerInitializationException>(delegate { new PaymentServerAdapter().Initialize(node, new Network()); }).Message);

            node = ShippedNode();
            node["PublicKey"].InnerXml = "";
            Assert.Contains("RSAKeyValue", Assert.Throws<PaymentServerInitializationException>(delegate { new PaymentServerAdapter().Initialize(node, new Network()); }).Message);
        }
    }
}
