/*
 * Adapts the spreadsheet control's undo manager to the designer's undo/redo service and exposes
 * its undo and redo stacks as bindable lists. The service holds no spreadsheet of its own at
 * first: it learns the current one through a subscription to the shared editing context, and until
 * that subscription fires, both lists stay empty. Once a spreadsheet is known, changes in its undo
 * manager are forwarded as UndoCollectionChanged, and each read of UndoList or RedoList builds a
 * fresh snapshot of UndoRedoItem objects numbered by step count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GrapeCity.Windows.SpreadSheet.UI;
using System.Collections.ObjectModel;

namespace GrapeCity.Windows.SpreadSheet.Design.Services
{
    public class UndoRedoServices : ISpreadRedoUndoService
    {
        /// <summary>
        /// Set only from the editing context's CurrentSpread item; null means the lists return
        /// empty collections.
        /// </summary>
        private GcSpreadSheet spread = null;

        public UndoRedoServices()
        {
            // Subscribing here means the service reacts only to later CurrentSpread changes
            // published through the editing context singleton.
            Quabevo.Module.CustomOutPut.Common.EditingContext.Instance.Items.Subscribe<Quabevo.Module.CustomOutPut.Common.CurrentSpread>(OnCurrentSpreadChanged);
        }

        private void OnCurrentSpreadChanged(Quabevo.Module.CustomOutPut.Common.ContextItem item)
        {
            // Reads the spreadsheet back from the context instead of from the notification item,
            // then hooks its undo manager so changes are forwarded.
            spread = Quabevo.Module.CustomOutPut.Common.EditingContext.Instance.Items.GetValue<Quabevo.Module.CustomOutPut.Common.CurrentSpread>().Spread;
            if (spread == null)
                return;
            this.spread.View.UndoManager.Changed += UndoManager_UndoCollectionChanged;
        }

        public ObservableCollection<UndoRedoItem> UndoList
        {
            get
            {
                var itemList = new List<UndoRedoItem>();
                if (spread != null)
                {
                    var undoItemArray = this.spread.View.UndoManager.GetUndoList();
                    // The array is taken once per read, so the count stays fixed even if the undo
                    // manager changes during the loop.
                    for (int i = 0, count = undoItemArray.Length; i < count; i++)
                    {
                        var undoItem = undoItemArray[i];
                        // Steps is the 1-based position in the list, e.g. the third entry gets
                        // Steps 3, which tells a caller how many undos reach that entry; the
                        // description is the action's ToString text.
                        itemList.Add(new UndoRedoItem(undoItem.ToString(), i + 1));
                    }
                }
                // A new collection is built on every get, so binders see a snapshot and must read
                // the property again after UndoCollectionChanged.
                return new ObservableCollection<UndoRedoItem>(itemList);
            }
        }

        public ObservableCollection<UndoRedoItem> RedoList
        {
            get
            {
                var itemList = new List<UndoRedoItem>();
                if (spread != null)
                {
                    var redoItemArray = this.spread.View.UndoManager.GetRedoList();
                    for (int i = 0, count = redoItemArray.Length; i < count; i++)
                    {
                        var redoItem = redoItemArray[i];
                        // Same numbering as the undo list: the first redo entry has Steps 1.
                        itemList.Add(new UndoRedoItem(redoItem.ToString(), i + 1));
                    }
                }
                return new ObservableCollection<UndoRedoItem>(itemList);
            }
        }

        public event EventHandler UndoCollectionChanged;
        private void UndoManager_UndoCollectionChanged(object sender, UndoRedoEventArgs args)
        {
            if (UndoCollectionChanged != null)
            {
                // The undo manager's UndoRedoEventArgs is passed on as the event's EventArgs, with
                // this service as sender instead of the undo manager.
                UndoCollectionChanged(this, args);
            }
        }

    }

    /// <summary>
    /// One row of an undo or redo list: a text description plus the number of steps needed to reach
    /// it.
    /// </summary>
    public class UndoRedoItem : INotifyPropertyChanged
    {
        private string description;
        private int steps;

        public UndoRedoItem(string description, int steps)
        {
            this.description = description;
            this.steps = steps;
        }

        public int Steps
        {
            get { return steps; }
            set
            {
                // Change notification fires only when the value really differs, so assigning the
                // same number raises nothing.
                if (steps != value)
                {
                    steps = value;
                    RaisePropertyChanged("Steps");
                }
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    description = value;
                    RaisePropertyChanged("Description");
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
