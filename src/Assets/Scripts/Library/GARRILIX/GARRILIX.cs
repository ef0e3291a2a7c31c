// GARRILIX_ is the earlier name of the ELEZ_ EZ GUI wrapper: each GARRILIX_ class is its ELEZ_ class.
global using GARRILIX_Menu = ELEZ_Menu;
global using GARRILIX_Dialog = ELEZ_Dialog;
global using GARRILIX_ButtonAction = ELEZ_ButtonAction;
global using GARRILIX_ButtonGroup = ELEZ_ButtonGroup;
global using GARRILIX_Button = ELEZ_Button;
global using GARRILIX_ButtonGroupButton = ELEZ_Button;
global using GARRILIX_Gauge = ELEZ_Gauge;
