// The engine's part, played by a short example: each name=value argument becomes a map variable;
// it makes an RMScript, calls Main() and prints what the script asked the stand-in engine to build.
using System;
using System.Globalization;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
RMScript script = new RMScript();
foreach (string arg in args)
{
   string[] pair = arg.Split('=', 2);
   script.VariableSet(pair[0], pair.Length > 1 ? pair[1] : "");
}
script.Main();

Console.WriteLine($"Status: {script.StatusText} ({script.StatusProgress})");
foreach (var replacement in script.ObjectReplacements)
   Console.WriteLine($"Replace {replacement.Key} with {replacement.Value}");
foreach (Area area in script.Areas)
{
   if (area.Built)
      Console.WriteLine($"Area {area.Name} at ({area.XFraction}, {area.ZFraction}) mix {area.Mix}");
}
foreach (PlacedUnit unit in script.Units)
   Console.WriteLine($"Unit {unit.Id} player {unit.Player} {unit.Proto} at ({unit.XFraction}, {unit.ZFraction})");
foreach (Trigger trigger in script.Triggers)
{
   Console.WriteLine($"Trigger {trigger.Name}");
   foreach (string condition in trigger.Conditions)
      Console.WriteLine($"   if {condition}");
   foreach (string effect in trigger.Effects)
      Console.WriteLine($"   do {effect}");
}
