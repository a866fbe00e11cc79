// The provider menu. The menu file (variable "menu") lists the providers as OperatorMenuItem elements
// (name, id, NormalImage, PressedImage, DisabledImage) under its CompositeMenuItem; each becomes a button
// on the screen "menu". The providers file (variable "providers") describes each provider by the id
// (Provider > provider, providerName, contractNumberRegex, contractNumberFormatPattern, minSum,
// commission, paymentCreateRequestHandlerName, each in a "value" attribute). Both are the Interface
// Designer's files. Choosing a provider fills its variables and shows the screen "number".
var System = importNamespace('System');
var Xml = importNamespace('System.Xml');

function loadDocument(variable) {
    var document = new Xml.XmlDocument();
    document.Load(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, Quavovel.Variables[variable]));
    return document.DocumentElement;
}

function providerValue(provider, name) {
    var node = provider.SelectSingleNode(name);
    return node == null ? '' : node.GetAttribute('value');
}

function chooseProvider(id) {
    var providers = loadDocument('providers').SelectNodes('Provider');
    for (var i = 0; i < providers.Count; i++) {
        var provider = providers.Item(i);
        if (providerValue(provider, 'provider') != id)
            continue;
        Quavovel.Variables['providerId'] = id;
        Quavovel.Variables['providerName'] = providerValue(provider, 'providerName');
        Quavovel.Variables['providerRegex'] = providerValue(provider, 'contractNumberRegex');
        Quavovel.Variables['providerMask'] = providerValue(provider, 'contractNumberFormatPattern');
        Quavovel.Variables['providerMinSum'] = providerValue(provider, 'minSum');
        Quavovel.Variables['providerCommission'] = providerValue(provider, 'commission');
        Quavovel.Variables['providerRequest'] = providerValue(provider, 'paymentCreateRequestHandlerName');
        Quavovel.Variables['number'] = '';
        Interface.Screens.ActiveScreen = Interface.Screens['number'];
        return;
    }
}

function addProviderButton(screen, item, index) {
    var button = screen.CreateButton(item.GetAttribute('name'));
    button.SetBounds(50 + (index % 3) * 240, 120 + Math.floor(index / 3) * 120, 220, 100);
    button.NormalImageName = item.GetAttribute('NormalImage');
    button.PressedImageName = item.GetAttribute('PressedImage');
    button.DisabledImageName = item.GetAttribute('DisabledImage');
    var id = item.GetAttribute('id');
    button.add_Click(function (sender) { chooseProvider(id); });
}

var items = loadDocument('menu').SelectNodes('OperatorMenuItem');
for (var i = 0; i < items.Count; i++)
    addProviderButton(Interface.Screens['menu'], items.Item(i), i);
