// Files here write SOACaller.Computer.X with only Quabevo.Core.Common imported.
global using SOACaller = Quabevo.Core.Common.SOACaller;
