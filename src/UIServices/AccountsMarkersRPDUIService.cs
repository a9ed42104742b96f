/*
 * Builds the RPD report rows, edits per-field notes, recalculates and saves amounts, and asks for
 * calculation parameters. GetRPDWithAmountsRows reads the main positions and PD markers, then adds
 * a main row for each position followed by its sub-rows. It then copies stored amounts and notes
 * onto the rows by symbol. CalculateRPDAmounts and SaveRPDData map the rows to DTOs and delegate
 * to the RPD service. Both popup dialogs are described with metadata objects from
 * _metadataDTOFactory and are opened through _popupUIService.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Factories;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.Interfaces.Models;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.Properties;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.Module.UIServices
{
    public class AccountsMarkersRPDUIService : IAccountsMarkersRPDUIService
    {
        private readonly IMapper _mapper;
        private readonly IAccountJpkMarkersRepository _accountJpkMarkersRepository;
        private readonly IAccountsMarkersRPDService _accountsMarkersRPDService;
        private readonly IGenericRepository<AccountMarkersRPDDTO> _markersRPDRepository;
        private readonly IPopupUIService _popupUIService;
        private readonly IMetadataDTOFactory _metadataDTOFactory;

        public AccountsMarkersRPDUIService(IFactory<IMapper> mapperFactory, IAccountJpkMarkersRepository accountJpkMarkersRepository,
            IGenericRepository<AccountMarkersRPDDTO> markersRPDRepository, IPopupUIService popupUIService, IMetadataDTOFactory metadataDTOFactory, IAccountsMarkersRPDService accountsMarkersRPDService)
        {
            _mapper = mapperFactory.Get();
            _accountJpkMarkersRepository = accountJpkMarkersRepository;
            _popupUIService = popupUIService;
            _metadataDTOFactory = metadataDTOFactory;
            _markersRPDRepository = markersRPDRepository;
            _accountsMarkersRPDService = accountsMarkersRPDService;
        }

        public IEnumerable<AccountsMarkersRPDRow> GetRPDWithAmountsRows()
        {
            var mainPositions = _accountJpkMarkersRepository.ReadRPDMainPositions();
            // All markers are read once here and filtered per position inside the loop.
            var foundJpkMarkersList = _accountJpkMarkersRepository.ReadMarkersForUnit(default(JPK_KR_PD_UnitType?), true);

            var result = new List<AccountsMarkersRPDRow>();

            foreach (var position in mainPositions)
            {
                result.Add(new AccountsMarkersRPDRow
                {
                    Field = position.Symbol,
                    Symbol = position.Symbol,
                    Description = position.Description.ToUpper(),
                    JpkMarkerPD = string.Empty,
                    IsMain = true,
                });

                // The prefix is "PD" plus the last character of
                // the symbol. For example, "K_3" gives "PD3". Only one character is used, so
                // symbols ending in two digits match on the final digit only.
                var markerPrefix = "PD" + position.Symbol.Last().ToString();

                // Markers without "PB" are preferred; markers with "PB" are used only when no
                // plain marker matches the prefix.
                List<AccountJpkMarkerDTO> found = foundJpkMarkersList.Where(x => x.Shortcut.StartsWith(markerPrefix) && !x.Shortcut.Contains("PB")).ToList();

                if (found == null || !found.Any())
                {
                    found = foundJpkMarkersList.Where(x => x.Shortcut.StartsWith(markerPrefix) && x.Shortcut.Contains("PB")).ToList();
                }

                // K_7 and K_8 get exactly one sub-row, symbol "K_7_1" or "K_8_1", carrying the
                // position's description and no marker; the found markers are not used for them.
                if (position.Symbol == "K_7" || position.Symbol == "K_8")
                {
                    result.Add(new AccountsMarkersRPDRow
                    {
                        Symbol = position.Symbol + "_1",
                        Description = position.Description,
                        IsMain = false,
                    });
                }
                else
                {
                    // Every found shortcut starts with the three-character prefix, so Substring(0,
                    // 3) is that prefix. For example, "PD1_2" gives PDPB "PD1_PB_2" and "PD4"
                    // gives "PD4_PB". Sub-row symbols number from 1 in found order, such as
                    // "K_1_1" and "K_1_2". K_3 and K_6 sub-rows get an empty PD marker. For a PB
                    // marker, the description keeps only the parts after the first '|': "A| B|C"
                    // becomes "B | C".
                    result.AddRange(found.Select(x => new AccountsMarkersRPDRow
                    {
                        JpkMarkerPD = position.Symbol == "K_3" || position.Symbol == "K_6" ? string.Empty : x.Shortcut.Replace("_PB", ""),
                        JpkMarkerPDPB = x.Shortcut.Contains("PB") ? x.Shortcut : x.Shortcut.Contains("_") ? x.Shortcut.Substring(0, 3) + "_PB_" + x.Shortcut.Last() : x.Shortcut + "_PB",
                        Symbol = position.Symbol + "_" + (found.IndexOf(x) + 1),
                        Description = x.Shortcut.Contains("PB") ? string.Join(" | ", x.Description.Split('|').Skip(1)).TrimStart() : x.Description,
                        IsMain = false,
                    }));
                }
            }

            var accountsMarkersRPDDtos = _accountsMarkersRPDService.GetRPDData();

            // Amounts are applied only after every row exists, because SetAmounts matches rows by
            // Symbol.
            SetAmounts(result, accountsMarkersRPDDtos);
            return result;
        }

        /// <summary>
        /// On cancel, returns the note and flag that were shown, taken from the stored row or empty
        /// and false. On OK, saves the edited values. SingleOrDefault throws if more than one
        /// stored row matches the year and symbol.
        /// </summary>
        public (bool result, string note, bool isImportantNote) ShowRPDNoteDialog(short yearId, string fieldSymbol, string fieldDescription)
        {
            var row = _markersRPDRepository.Read(m => m.YearId == yearId && m.Symbol == fieldSymbol).SingleOrDefault();

            var metadata = _metadataDTOFactory.Create<AccountNote>("AccountNote", true);
            metadata.Details.Value = fieldDescription;
            metadata.NoteDescription.Value = row?.Note ?? string.Empty;
            metadata.IsImportantNote.Value = row?.IsImportantNote ?? false;

            var presentationArgs = new PopupServicePresentationArgs
            {
                Title = "Notatka",
                Name = "Notatka",
                LayoutType = App.Interfaces.Enums.WindowLayoutType.Floating,
                WindowType = Common.Metadata.API.Enums.WindowType.Modal,
                Width = 500,
                Height = 340,
                IsSingleInstanceWindow = true
            };

            var serviceArgs = new PopupServiceArgs
            {
                PossibleButtons = Common.Interfaces.PossibleResults.OkCancel,
                InitialData = metadata.Xml,
            };

            var serviceResult = _popupUIService.Show("AccountNote", presentationArgs, serviceArgs);

            var result = false;
            if (serviceResult.OperationResult == Common.Interfaces.MessageResult.OK)
            {
                // Captured before row may be replaced by a new instance, so it still records
                // whether a stored row existed.
                var isUpdate = row != null;
                metadata = _metadataDTOFactory.CreateFromData<AccountNote>(serviceResult.ResultData);
                if (row == null)
                {
                    row = new AccountMarkersRPDDTO
                    {
                        YearId = yearId,
                        Symbol = fieldSymbol
                    };
                }
                row.Note = metadata.NoteDescription.Value;
                row.IsImportantNote = metadata.IsImportantNote.Value;
                if (isUpdate)
                {
                    _markersRPDRepository.Update(row);
                }
                else
                {
                    _markersRPDRepository.Create(row);
                }

                result = true;
            }
            // After OK, metadata holds the values parsed from the popup result; otherwise it still
            // holds the prefilled ones.
            return (result, metadata.NoteDescription.Value, metadata.IsImportantNote.Value);
        }

        /// <summary>
        /// Copies results back by index, so the mapped list must keep the input's count and order.
        /// Only FinalAmount and CalculatedAmount return to the rows.
        /// </summary>
        public void CalculateRPDAmounts(IList<AccountsMarkersRPDRow> rowsList)
        {
            if (rowsList == null)
            {
                throw new System.ArgumentNullException(nameof(rowsList));
            }
            var rpdRows = _mapper.Map<List<AccountMarkersRPDDTO>>(rowsList);
            _accountsMarkersRPDService.CalculateRPDAmounts(rpdRows);
            for (var i = 0; i < rowsList.Count; i++)
            {
                rowsList[i].FinalAmount = rpdRows[i].FinalAmount;
                rowsList[i].CalculatedAmount = rpdRows[i].CalculatedAmount;
            }
        }

        public void SaveRPDData(List<AccountsMarkersRPDRow> dtos)
        {
            var accountsMarkersRPDDtos = _mapper.Map<List<AccountMarkersRPDDTO>>(dtos);
            _accountsMarkersRPDService.SaveRPDData(accountsMarkersRPDDtos);
        }

        /// <summary>
        /// On cancel, returns false with the value passed in; on OK, returns the value parsed from
        /// the popup data.
        /// </summary>
        public (bool result, bool defaultIncludeBuffer) ShowRPDCalculationParameters(bool defaultIncludeBuffer)
        {
            var dataMetadata = Resources.AccountsMarkersRPDParametersDataMetadata;
            var uiMetadata = Resources.AccountsMarkersRPDParametersUIMetadata;

            var result = false;
            var parameters = _metadataDTOFactory.CreateFromMetadata<AccountsMarkersRPDParameters>(dataMetadata);
            // Seeds the checkbox with the caller's default before the popup is shown.
            parameters.IncludeBufferData.Value = defaultIncludeBuffer;
            var popupResult = _popupUIService.Show("AccountsMarkersRPDParameters",
                new PopupServicePresentationArgs
                {
                    Title = "Parametry obliczeń",
                    Name = "AccountsMarkersRPDParameters",
                    LayoutType = App.Interfaces.Enums.WindowLayoutType.AutoSize,
                    WindowType = Common.Metadata.API.Enums.WindowType.Modal,
                    Width = 350,
                    Height = 70,
                    IsSingleInstanceWindow = true,
                }, new PopupServiceArgs
                {
                    DataMetadata = dataMetadata,
                    UiMetadata = uiMetadata,
                    PossibleButtons = Common.Interfaces.PossibleResults.OkCancel,
                    InitialData = parameters.Xml,
                });

            if (popupResult.OperationResult == Common.Interfaces.MessageResult.OK)
            {
                parameters = _metadataDTOFactory.CreateFromData<AccountsMarkersRPDParameters>(popupResult.ResultData);
                result = true;
            }

            return (result, parameters.IncludeBufferData.Value);
        }

        /// <summary>
        /// With no stored data, main rows get FinalAmount 0 and sub-rows are left as built.
        /// Otherwise each DTO updates the first row with the same Symbol, and DTOs with no matching
        /// row are skipped.
        /// </summary>
        private void SetAmounts(List<AccountsMarkersRPDRow> accountsMarkersRPDRows, IEnumerable<AccountMarkersRPDDTO> accountMarkersRPDDTOs)
        {
            var dtoList = accountMarkersRPDDTOs.ToList();

            if (dtoList.Count == 0)
            {
                foreach (var row in accountsMarkersRPDRows.Where(r => r.IsMain).ToList())
                {
                    row.FinalAmount = 0;
                }

                return;
            }

            foreach (var row in dtoList)
            {
                var rpdRow = accountsMarkersRPDRows.FirstOrDefault(x => x.Symbol == row.Symbol);

                if (rpdRow != null)
                {
                    // On main rows a zero is shown as empty: a main row with CalculatedAmount 0
                    // gets null, while a sub-row keeps 0. FinalAmount is always copied as stored.
                    rpdRow.CalculatedAmount = rpdRow.IsMain && row.CalculatedAmount == 0 ? (decimal?)null : row.CalculatedAmount;
                    rpdRow.CorrectionAmount = rpdRow.IsMain && row.CorrectionAmount == 0 ? (decimal?)null : row.CorrectionAmount;
                    rpdRow.FinalAmount = row.FinalAmount;
                    rpdRow.Note = row.Note;
                    rpdRow.IsImportantNote = row.IsImportantNote;
                }
            }
        }
    }
}
