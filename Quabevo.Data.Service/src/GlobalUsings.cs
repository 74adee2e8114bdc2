// Files here name Quabevo.Core.Common.SOACaller types as SOACaller.X while importing only Quabevo.Core.Common.
global using SOACaller = Quabevo.Core.Common.SOACaller;
