// Files that import Branevia.HorizonChase.UINavigation name its UIAction namespace by the short
// name (UIAction.UINavControl), which the engine's compiler resolved through the using; this alias
// does the same here.
global using UIAction = Branevia.HorizonChase.UINavigation.UIAction;
