/*
 * Popup that lists every SortType value. On select, it closes and returns the chosen value under
 * "SelectedSortType", or returns empty parameters when nothing was chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileManager.Core.Enums;
using Prism.Commands;
using Prism.Services.Dialogs;

namespace FileManager.Core.ViewModels
{
    public class SortPopupDialogPageViewModel : DialogViewModelBase
    {
        private List<SortType> _sortTypes;
        private SortType? _selectedSortType;

        public SortPopupDialogPageViewModel()
        {
            SelectCommand = new DelegateCommand(OnSelect);
        }

        public List<SortType> SortTypes
        {
            get { return _sortTypes; }
            set { SetProperty(ref _sortTypes, value); }
        }

        public SortType? SelectedSortType
        {
            get { return _selectedSortType; }
            set { SetProperty(ref _selectedSortType, value); }
        }

        public DelegateCommand SelectCommand { get; private set; }

        private void OnSelect()
        {
            var result = new DialogParameters();

            // Callers must treat a missing "SelectedSortType" key as "no choice made".
            if (SelectedSortType.HasValue)
            {
                result.Add("SelectedSortType", SelectedSortType);
            }

            InvokeRequestClose(result);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);

            // Reset on each opening so that a choice left over from an earlier opening is not
            // returned.
            SelectedSortType = null;
            // Options appear in enum declaration order.
            SortTypes = Enum.GetValues(typeof(SortType)).Cast<SortType>().ToList();
        }
    }
}
