/// <summary>
/// Menu panels that can be open, with None meaning no panel.
/// </summary>
public enum MenuPanelEnum
{
    None,
    BasicUpgrades,
    SkillsMenu,
    AscendUpgrades,
    CardsMenu,
    PremiumShop
}
