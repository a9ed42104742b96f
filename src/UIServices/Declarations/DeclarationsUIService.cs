/*
 * Adds the dialogs and messages to the declarations service for declaration work: choosing a
 * declaration for a period, checking that a chosen declaration fits the filter it was chosen
 * under, gating e-declaration and JPK creation on licences, rights and existing statuses, deleting
 * declarations and confirming them. Choosing and checking share one filter format.
 * AskForDeclaration writes the declaration type after a colon in the filter name, and the
 * correction flag and dates into the filter string. ValidateDeclarationUse reads them back with
 * regular expressions. Deletion runs in two background phases, a check and then the delete, each
 * behind a progress dialog whose Break button cancels it. The check results are merged with the
 * delete results before a summary dialog is shown.
 */
using Sage.PL.App.Interfaces.Links;
using Sage.PL.Common.Interfaces.DynamicDialogs;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lorvomex.Common.Defs;
using Sage.PL.DocumentsSystem.Services;
using Sage.PL.Documents;
using Sage.PL.DocumentsSystem.UI;
using Sage.PL.JPK.ApplicationLayer.DTO;
using Sage.PL.CommonDocuments.Client;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Database.Interfaces;
using Sage.PL.Common.Tools;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.CMNLibs.Interfaces;
using Sage.PL.Users.Interfaces;
using Sage.PL.Common.Controls.DynamicDialogs.Common;
using Sage.PL.Common.Controls.DynamicDialogs;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.JPK;
using Sage.PL.JPK.ApplicationLayer.Interface;
using Sage.PL.JPK.ApplicationLayer;
using Sage.PL.Common.Module;
using Sage.PL.Common.Controls.DynamicDialogs.Extensions;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.Common.Styles.Generic.Behaviors;
using Sage.PL.FK.Api.Interfaces.Results;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.JPK.ApplicationLayer.Domain;
using Sage.PL.FK.Api.CommonTypes.Helpers;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Text.RegularExpressions;
using IInputElement = System.Windows.IInputElement;

namespace Sage.PL.FK.Api.Module.UIServices.Declarations
{
	/// <summary>
	/// Serwis zawierający metody wykorzystywane w modułach aplikacji kojarzące się z deklaracjami
	/// </summary>
	public class DeclarationsUIService : IDeclarationsUIService
	{
		#region +++ fields +++
		private readonly IDeclarationsService declarationsService;
		private readonly IDynamicDialogProvider dialogProvider;
		private readonly IApplicationInfo applicationInfo;
		private readonly IFkNavigator fkNavigator;
		/// <summary>
		/// The repository is read only by ValidateDeclarationUse; every other declaration lookup
		/// goes through declarationsService.
		/// </summary>
		private readonly IDeclarationRepository _declarationRepository;

		public IJpkParametersAttendant jpkParametersAttendant;
		private ICardIndexFormsNavigator cardIndexFormsNavigator;
		private IShowMessage _showMessage;
		private IQuarterOfTheYearService _quarterOfTheYearService;
		private readonly IDeclarationSerializerService declarationSerializerService;
		/// <summary>
		/// Title shared by every dialog in the check and delete flow, so all steps of one deletion
		/// appear under the same heading.
		/// </summary>
		private const string _UsuwanieDeklaracji = "Usuwanie deklaracji";
		#endregion

		#region +++ constructors +++
		public DeclarationsUIService(
			IDeclarationsService declarationsService,
			IFkNavigator fkNavigator,
			ICardIndexFormsNavigator cardIndexFormsNavigator,
			IDynamicDialogProvider dialogProvider,
			IApplicationInfo applicationInfo,
			IServiceFactory serviceFactory,
			IDeclarationRepository declarationRepository,
			IShowMessage showMessage,
			IQuarterOfTheYearService quarterOfTheYearService,
			IDeclarationSerializerService declarationSerializerService
		)
		{
			this.declarationsService = declarationsService;
			this.dialogProvider = dialogProvider;
			this.applicationInfo = applicationInfo;
			this.cardIndexFormsNavigator = cardIndexFormsNavigator;
			this.fkNavigator = fkNavigator;
			_declarationRepository = declarationRepository;
			_showMessage = showMessage;
			_quarterOfTheYearService = quarterOfTheYearService;
			this.declarationSerializerService = declarationSerializerService;
		}
		#endregion
		#region +++ Pyt o deklaracjê do u¿ycia +++
		/// <summary>
		/// Opens the declaration picker, limited to declarations of the given type, correction flag
		/// and period, and passes the chosen declaration's Id to useDeclaration. Nothing is called
		/// if the user picks nothing.
		/// </summary>
		public void AskForDeclaration(DeclarationType declarationType, DateTime period, bool correction, Action<int> useDeclaration)
		{
			var client = new LinkClient();
			string typeString = declarationType.GetDescription();//"Deklaracja VAT-7";
			#region Trzeba wyliczyæ parametry dla kwarta³ów (7,12,2,15), dla miesiêcy tego nie trzeba
			// correction.ToString() writes "True" or "False" into the filter string.
			// ValidateDeclarationUse later pulls that word back out with a regex, so the filter
			// must hold no other True/False text before it.
			string filter = "StartsWith([PatternDeclarationName], '" + typeString + "') And ([IsCorrection] = " + correction.ToString() + ")";
			// Quarterly types match any PeriodDate inside the quarter that contains period, and
			// they also match declarations with no PeriodDate. Every other type must match the
			// first day of period's month exactly.
			if ((declarationType == DeclarationType.VAT7K
				|| declarationType == DeclarationType.VAT7D
				|| declarationType == DeclarationType.PIT4R
				|| declarationType == DeclarationType.VATUE)) //kwarta³
			{
				var quarterDate = _quarterOfTheYearService.GetQuarterDateRange(period);
				DateTime startDate = quarterDate.start;
				DateTime endDate = quarterDate.end;

				string startDateString = startDate.ToString("yyyy-MM-dd");
				string endDateString = endDate.ToString("yyyy-MM-dd");
				// The quarter start date is written before the end date. ValidateDeclarationUse
				// relies on this order when it reads the dates back by position.
				filter = filter + " And ([PeriodDate] >= #" + startDateString + "# And [PeriodDate] <= #" + endDateString + "# Or [PeriodDate] Is Null)";
			}
			else //miesi¹c
			{
				string periodDate = period.GetFirstDayOfMonth().ToString("yyyy-MM-dd");
				filter = filter + " And ([PeriodDate] = #" + periodDate + "#)";
			}
			#endregion
			// The LinkClient forwards the picker's use-link call to this lambda. The FilterName
			// ends with ": " plus typeString, and ValidateDeclarationUse recovers the type from
			// the text after the last colon.
			fkNavigator.ChooseDeclaration(client, data =>
			{
				// Nast¹pi wyb³anie deklaracji
				useDeclaration(data.Id);
			}, new LinkFilterCriteria()
			{
				FilterName = "Wybór deklaracji: " + typeString,
				FilterString = filter
			});
		}

		/// <summary>
		/// Czy wskazano now¹ deklaracjê czy nie wskazano w ogóle deklaracji.
		/// </summary>
		/// <param name="id">Identyfikator deklaracji</param>
		/// <param name="linkFilterCriteria">Parametry</param>
		public bool ValidateDeclarationUse(int id, LinkFilterCriteria linkFilterCriteria)
		{
			// Returns false with no message when the id matches no declaration. Every other false
			// return shows the wrong-choice warning first.
			var declaration = _declarationRepository.GetDeclaration(id);
			if (declaration == null)
			{
				return false;
			}
			else
			{
				//sprawdzenie czy deklaracja jest korekt¹ czy nie. decloaration.Correction
				var declarationPeriod = declaration.Period.ToString("yyyy-MM-dd");
				// Takes the first "True" or "False" in the filter string as the requested
				// correction flag. If neither word is present, the empty match makes bool.Parse
				// throw.
				bool filterCorrection = bool.Parse(Regex.Match(linkFilterCriteria.FilterString, "(True|False)").Value);
				//Rodzaj deklaracji przekazany w filtrze wyci¹gniêty w ten sposób poniewa¿ wartoœci przypisane do rodzajów deklaracji s¹ 
				//takie same w całej aplikacji np.Jpk_V7M lub Jpk_V7K
				var filterDeclarationType = linkFilterCriteria.FilterName.Split(':').LastOrDefault().Trim();
				if (filterDeclarationType != declaration.Name)
				{
					return ShowMessageCantUseDeclaration();
				}

				var reportType = (ReportType)Enum.Parse(typeof(ReportType), filterDeclarationType);
				// The report type is mapped back to a declaration type so that quarterly
				// declarations can be told apart from monthly ones.
				var declarationType = declarationsService.GetDeclarationTypeForJPKReportType(reportType);
				//Sprawdzenie czy typ deklaracji jest inny ni¿ ( VAT-7K, VAT-7D, PIT-4R, VAT UE)- w tych przypadkach w filtrze nie ma roku i miesi¹ca z którego deklaracja jest deklaracj¹, a jest tylko "w³¹cznie" po typie, jest to kwarta³
				if (declarationType == DeclarationType.VAT7K
					|| declarationType == DeclarationType.VAT7D
					|| declarationType == DeclarationType.PIT4R
					|| declarationType == DeclarationType.VATUE)
				{
					// For quarterly types the filter holds two dates, the quarter start and then
					// the quarter end, written by AskForDeclaration in that order.
					List<string> filterDates = new List<string>();
					// Najpierw ustawiamy wyra¿enie regularne
					Regex regex = new Regex(@"[0-9]{4}-[0-9]{1,2}-[0-9]{1,2}");
					// Znajdujemy wszystkie dopasowania
					foreach (var item in regex.Matches(linkFilterCriteria.FilterString))
					{
						filterDates.Add(item.ToString());
					}
					var quarterDate = _quarterOfTheYearService.GetQuarterDateRange(DateTime.Parse(declarationPeriod));
					DateTime startDate = quarterDate.start;
					DateTime endDate = quarterDate.end;

					//Sprawdzam czy deklaracja nleży do podanego zakresu dlatego DateTime czyli do tego kwartału
					if (!(startDate <= DateTime.Parse(filterDates[0])) || !(endDate >= DateTime.Parse(filterDates[1])))
					{
						return ShowMessageCantUseDeclaration();
					}
				}
				// Takes the first date in the filter: the month date for monthly types, or the
				// quarter start for quarterly ones. The declaration's period must then equal it as
				// a yyyy-MM-dd string, and its correction flag must equal the requested one.
				string filterPeriodDate = Regex.Match(linkFilterCriteria.FilterString, @"[0-9]{4}-[0-9]{1,2}-[0-9]{1,2}").Value;
				if (declarationPeriod != filterPeriodDate
					|| declaration.Correction != filterCorrection
					)
				{
					return ShowMessageCantUseDeclaration();
				}
			}
			return true;
		}

		/// <summary>
		/// Pokazuje informator o braku mo¿liwoœci u¿ycia/wygenerowania deklaracji z uwagi na wskazanie deklaracji do u¿ycia z niew³aœciwymi parametrami.
		/// </summary>
		private bool ShowMessageCantUseDeclaration()
		{
			string message = "Wskazano deklarację z parametrami innymi niż wybrane w oknie JPK. Deklaracja nie zostanie użyta.";
			_showMessage.ShowMessage(
				message: message,
				title: "Błędny wybór deklaracji",
				buttons: PossibleResults.OKButton,
				icon: MessageType.Warning);
			return false;
		}
		#endregion
		#region +++ e-Deklaracje +++
		/// <summary>
		/// Asks the service for the user's e-declarations right. The message is shown only when the
		/// right is missing and messageInfo is true.
		/// </summary>
		public bool CheckUserHasEDeclarationsAccess(bool messageInfo = true)
		{
			bool result = declarationsService.CheckUserHasEDeclarationsAccess();
			if (!result && messageInfo)
			{
				_showMessage.ShowMessage("Użytkownik nie ma uprawnień do e-deklaracji");
			}
			return result;
		}

		/// <summary>
		/// Returns true only when the RDF declarations licence exists and the user may open the RDF
		/// module. A missing licence and a missing module right each have their own message, both
		/// suppressed when messageInfo is false.
		/// </summary>
		public bool IsEdxLicensed(bool messageInfo = true)
		{
			bool result = false;
			if (declarationsService.RDFDeclarationsLicenced())
			{
				if (declarationsService.CheckPermissionToRDFModuleAccess())
				{
					result = true;
				}
				else if (messageInfo)
				{
					string message = "Moduł Lorvomex Finanse i Księgowość współpracuje z modułem Lorvomex e-Deklaracje.\nSprawdź posiadane licencje i ustawienia współpracy w Lorvomex Repozytorium Dokumentów";
					_showMessage.ShowMessage(message);
				}
			}
			else if (messageInfo)
			{
				_showMessage.ShowMessage("Brak licencji do modułu e-Deklaracji.");
			}
			return result;
		}

		/// <summary>
		/// For type codes 16 and 17 only, a status of 0 blocks creation and shows the draft-status
		/// message. Every other type or status passes.
		/// </summary>
		protected virtual bool CheckDeclarationTypeAndStateForCreate(int typeDecl, int status)
		{
			bool result = true;
			if (typeDecl == 16 || typeDecl == 17)
			{
				if ((byte)status == 0)
				{
					result = false;
					_showMessage.ShowMessage(Properties.Resources.DeklaracjaStatusRobocza, GetMessageTitle());
				}
			}
			return result;
		}

		private bool IsEDeclarationNotSigned(int declarationId)
		{
			bool result = false;
			DeclarationEStatus? eStatus = declarationsService.GetDeclaration(declarationId).EStatus;
			// A declaration without an EStatus counts as not unsigned, so
			// CheckRequirementsForEDeclarationCreating treats it as signed. Only statuses ordered
			// below State_402_Signed return true.
			if (eStatus.HasValue && eStatus.Value < DeclarationEStatus.State_402_Signed)
			{
				result = true;
			}
			return result;
		}

		private bool IsEDeclarationSentToCloud(int declarationId)
		{
			return declarationsService.GetDeclaration(declarationId).SentToCloud;
		}

		private bool AskForEDeclarationReplace()
		{
			bool result = false;
			if (_showMessage.ShowMessage(
				message: Properties.Resources.CzyZastapicEDeklaracje,
				title: Properties.Resources.IstniejeEDeklaracja,
				buttons: PossibleResults.YesNoButtons,
				icon: MessageType.Warning) == MessageResult.Yes)
			{
				result = true;
			}
			return result;
		}

		private void ShowMessageCantReplaceDueStatusSigned(int declarationId)
		{
			DeclarationEStatus? eStatus = declarationsService.GetDeclaration(declarationId).EStatus;
			// When the declaration has no EStatus, an empty string fills the status slot in the
			// message.
			string message = string.Format(Properties.Resources.IstniejeEDeklaracjaOStatusie, eStatus?.GetDescription() ?? string.Empty);
			_showMessage.ShowMessage(
				message: message,
				title: Properties.Resources.NieMoznaNadpisac,
				buttons: PossibleResults.OKButton,
				icon: MessageType.Warning);
		}

		private void ShowMessageCantReplaceDueStatusSentToCloud()
		{
			// The extra button closes the dialog and runs the command that lists cloud
			// e-declarations. The OK button only dismisses the dialog.
			dialogProvider.CreateBuilder()
				.SetTitle(Properties.Resources.NieMoznaNadpisac)
				.SetMessage(MessageType.Warning, Properties.Resources.SentToCloudEDeclaration)
				.AddButtons(DialogButton.OK.SetPrimary(true).SetDefault(true))
				.AddAdditionalButtons(DialogButton.HelpOnline.SetText("Przejdź do eDeklaracji w Chmurze").SetCloseAfterClick(true).OnClick(b => DeclarationsUICommands.ShowCloudEDeclarationstionsList.Execute(this, null)))
				.CreateDialog()
				.ShowDialog();
		}

		/// <summary>
		/// Same dialog as the e-declaration variant, but with the JPK-specific message. It is used
		/// when an existing JPK was sent to the cloud.
		/// </summary>
		private void ShowMessageCantReplaceJpkDueStatusSentToCloud()
		{
			dialogProvider.CreateBuilder()
				.SetTitle(Properties.Resources.NieMoznaNadpisac)
				.SetMessage(MessageType.Warning, Properties.Resources.SentToCloudJpk)
				.AddButtons(DialogButton.OK.SetPrimary(true).SetDefault(true))
				.AddAdditionalButtons(DialogButton.HelpOnline.SetText("Przejdź do eDeklaracji w Chmurze").SetCloseAfterClick(true).OnClick(b => DeclarationsUICommands.ShowCloudEDeclarationstionsList.Execute(this, null)))
				.CreateDialog()
				.ShowDialog();
		}

		public void ViewEDetails(int declarationType, Guid eGuid)
		{
		}
		#endregion
		#region eksport XML/RDF
		/// <summary>
		/// Hint appended to permission errors that says where rights can be changed. The path it
		/// names depends on whether the application's product line is FK.
		/// </summary>
		private string InformationPermissionsChange
		{
			get
			{
				string message = " Zmiany uprawnień można dokonać przechodząc ";
				if (applicationInfo.ProductLine == ProductLine.FK)
				{
					message += "na zakładkę Administracja->Zestawy praw lub Administracja->Użytkownicy->Prawa efektywne.";
				}
				else
				{
					message += "do modułu Administracja następnie wybierając z zakładki Administracja->Zestawy praw lub Administracja->Użytkownicy->Prawa efektywne.";
				}
				return message;
			}
		}
		#endregion

		/// <summary>
		/// Asks for confirmation, runs the deletability check with its own dialogs, deletes the
		/// declarations still marked Default in the background, then shows a summary. Returns the
		/// check results updated with the delete outcome.
		/// </summary>
		public DeclarationsDeleteResults DeleteDeclarations(ICollection<int> declarationsIds)
		{
			if (declarationsIds == null)
			{
				throw new ArgumentNullException(nameof(declarationsIds));
			}

			string message = string.Join(
				Environment.NewLine,
				new[]
				{
					"Program usunie wskazane deklaracje.",
					"",
					"Jeśli do deklaracji istnieje e-Deklaracja lub JPK zostaną one również usunięte."
				}
			);

			// Any answer other than an explicit yes, including a closed dialog, returns an aborted
			// result before the check runs.
			if (dialogProvider.ShowQuestionDialog(_UsuwanieDeklaracji, message, $"Wybrano: {declarationsIds.Count}.") != true)
			{
				return new DeclarationsDeleteResults { Aborted = true };
			}

			DeclarationsDeleteResults canDeleteResult = CanDeleteDeclarations(declarationsIds);
			// Only entries the check left at Default are deleted. Declarations with an obstacle
			// the user skipped keep their Skipped status and are reported in the summary.
			List<DeclarationDeleteResult> canDeleteResults = canDeleteResult
				.Where(r => r.DeleteStatus == DeclarationDeleteStatus.Default)
				.ToList();

			// When the check was aborted or nothing is deletable, no deletion runs, and the
			// summary below reports zero deletions.
			if (!canDeleteResult.Aborted && canDeleteResults.Any())
			{
				var idsToDelete = canDeleteResults.Select(r => r.DeclarationId).ToList();
				var progress = new DeclarationProgress();
				var tokenSource = new CancellationTokenSource();
				// The delete runs off the UI thread so the progress dialog stays responsive. The
				// dialog watches the same progress object the service reports to.
				var task = Task.Run(() => declarationsService.DeleteDeclarations(idsToDelete, progress, tokenSource.Token), tokenSource.Token);
				// The dialog closes itself two seconds after progress finishes. Only a Break click
				// cancels the token.
				if (dialogProvider.CreateBuilder()
					.SetTitle(_UsuwanieDeklaracji)
					.SetMessage(MessageType.Asteriks, "Trwa usuwanie deklaracji. Proszę czekać.")
					.AddProgressBar(progress,
						conf => conf
						.CloseDialogAfterFinished(TimeSpan.FromSeconds(2))
						.SetProgressBarMode(ProgressBarMode.Normal))
					.AddButtons(DialogButton.Break.SetPrimary(true).SetDefault(true))
					.CreateDialog()
					.ShowDialog()?.ButtonType == DialogButton.Type.Break)
				{
					tokenSource.Cancel(true);
					// Reading task.Result waits until the background delete returns. It then marks
					// that result as aborted so the abort carries into the merge below.
					task.Result.Aborted = true;
				}

				DeclarationsDeleteResults runResult = task.Result;
				foreach (var res in runResult)
				{
					// Copies each run outcome onto the matching check entry by DeclarationId.
					// Single throws if a run result has an id that is missing from the check
					// results or appears there more than once.
					canDeleteResult.Single(r => r.DeclarationId == res.DeclarationId).CopyFrom(res);
				}
				if (runResult.Aborted)
				{
					canDeleteResult.Aborted = true;
				}
			}

			// Counts are taken from the merged results, so declarations that were skipped or
			// failed are not included.
			int deleteCount = canDeleteResult.Count(r => r.DeleteStatus == DeclarationDeleteStatus.Deleted);
			// Chooses a Polish ending by count: 1 takes e1; counts whose last digit is 2 to 4 take
			// e2, unless they end in 12 to 14; all others, including 0, take e3. Example: 22 takes
			// e2, 12 and 25 take e3.
			Func<int, string, string, string, string> grammar = (c, e1, e2, e3) =>
			{
				int lastDigit = c % 10;
				bool takesFewForm = lastDigit >= 2 && !(lastDigit > 4) && !(c % 100 >= 5 && c % 100 <= 21);
				if (c == 1)
				{
					return e1;
				}
				else if (takesFewForm)
				{
					return e2;
				}
				else
				{
					return e3;
				}
			};

			// With the grammar helper, 0 deletions give "deklaracji", 1 gives "deklarację" and 2
			// gives "deklaracje".
			message = $"Usunięto {deleteCount} deklaracj" + grammar(deleteCount, "ę", "e", "i");
			deleteCount = canDeleteResult.Count(r => r.EDeleteStatus == DeclarationDeleteStatus.Deleted && r.EDeclarationGuid.HasValue);
			message += $", {deleteCount} e-deklaracj" + grammar(deleteCount, "ę", "e", "i");
			deleteCount = canDeleteResult.Count(r => r.EDeleteStatus == DeclarationDeleteStatus.Deleted && r.JpkGuid.HasValue);
			// For report counts the same helper gives "raport" for 1, "raporty" for 3 and
			// "raportów" for 5 or 0.
			message += $", {deleteCount} raport" + grammar(deleteCount, "", "y", "ów") + " JPK.";


			if (canDeleteResult.Error)
			{
				message += "Wystąpił błąd usuwania, szczegóły poniżej.";
			}

			// The summary gets one entry for each skipped-obstacle kind present, however many
			// declarations share it, plus one entry for each declaration whose delete ended in
			// Error, carrying that declaration's own message.
			List<SummaryInformation> summary = new List<SummaryInformation>();
			if (canDeleteResult.Any(r => r.DeleteStatus == DeclarationDeleteStatus.Skipped
			   && r.DeleteObstacle == DeclarationDeleteObstacle.Approved))
			{
				string summaryMessage = @"Użytkownik nie ma uprawnień do usuwania deklaracji zatwierdzonych.";
				summaryMessage += InformationPermissionsChange;
				summary.Add(new SummaryInformation(MessageType.Warning, summaryMessage, 600));
			}
			if (canDeleteResult.Any(r => r.DeleteStatus == DeclarationDeleteStatus.Skipped
			   && r.DeleteObstacle == DeclarationDeleteObstacle.EDeclarationSent))
			{
				string summaryMessage = "Deklaracja posiada status wysłana. Takiej deklaracji nie można usunąć.";
				summary.Add(new SummaryInformation(MessageType.Error, summaryMessage, 600));
			}
			if (canDeleteResult.Any(r => r.DeleteStatus == DeclarationDeleteStatus.Skipped
			   && r.DeleteObstacle == DeclarationDeleteObstacle.CloudEDeclarationWithEDeclaration))
			{
				string summaryMessage = "Nie można usunąć eDeklaracji wysłanej do eDeklaracji w Chmurze. Aby usunąć eDeklarację należy ją najpierw usunąć z eDeklaracji w Chmurze.";
				summary.Add(new SummaryInformation(MessageType.Error, summaryMessage, 600));
			}
			if (canDeleteResult.Any(r => r.DeleteStatus == DeclarationDeleteStatus.Skipped
			   && r.DeleteObstacle == DeclarationDeleteObstacle.EDecl))
			{
				string summaryMessage = "Użytkownik nie ma uprawnień do usuwania deklaracji powiązanej z wystawioną e-deklaracją.";
				summaryMessage += InformationPermissionsChange;
				summary.Add(new SummaryInformation(MessageType.Error, summaryMessage, 600));
			}
			if (canDeleteResult.Any(r => r.DeleteStatus == DeclarationDeleteStatus.Skipped
			   && r.DeleteObstacle == DeclarationDeleteObstacle.JPK))
			{
				string summaryMessage = "Użytkownik nie ma uprawnień do usuwania deklaracji powiązanej z wystawionym JPK.";
				summaryMessage += InformationPermissionsChange;
				summary.Add(new SummaryInformation(MessageType.Error, summaryMessage, 600));
			}
			if (canDeleteResult.Any(r => r.DeleteStatus == DeclarationDeleteStatus.Skipped
			   && r.DeleteObstacle == DeclarationDeleteObstacle.EDeclarationStoreConfirmation))
			{
				summary.Add(new SummaryInformation(MessageType.Error, "Deklaracji potwierdzonej (posiadającej pobrane UPO) nie można usunąć.", 600));
			}
			foreach (var res in canDeleteResult.Where(r => r.DeleteStatus == DeclarationDeleteStatus.Error))
			{
				summary.Add(new SummaryInformation(MessageType.Error, res.Message, 600));
			}

			// The clipboard button copies the headline message followed by each summary line on
			// its own line.
			var dialogWithInformations = dialogProvider.CreateBuilder()
				.SetTitle(_UsuwanieDeklaracji)
				.SetMessage(MessageType.Information, message)
				.AddButtons(DialogButton.OK.SetPrimary(true).SetDefault(true),
							DialogButton.CopyToClipboard.OnClick(b =>
							{
								StringBuilder sb = new StringBuilder(message);
								sb.AppendLine();
								summary.ForEach(si => sb.AppendLine(si.Information));
								Clipboard.SetText(sb.ToString(), TextDataFormat.Text);
							})
				)
				.AddSummaryInformations(summary.ToArray());
			// The link to cloud e-declarations is added only when at least one declaration was
			// skipped because of that obstacle.
			if (canDeleteResult.Any(r => r.DeleteStatus == DeclarationDeleteStatus.Skipped
			   && r.DeleteObstacle == DeclarationDeleteObstacle.CloudEDeclarationWithEDeclaration))
			{
				dialogWithInformations.AddAdditionalButtons(DialogButton.HelpOnline.SetText("Przejdź do eDeklaracji w Chmurze").SetCloseAfterClick(true).OnClick(b => DeclarationsUICommands.ShowCloudEDeclarationstionsList.Execute(this, null)));
			}
			dialogWithInformations.CreateDialog()
				.ShowDialog();


			return canDeleteResult;
		}

		/// <summary>
		/// Runs the service's deletability check in the background behind a cancellable progress
		/// dialog. It then shows one dialog for each obstacle found, until the user skips that
		/// obstacle kind or breaks.
		/// </summary>
		public DeclarationsDeleteResults CanDeleteDeclarations(ICollection<int> declarationsIds)
		{
			var progress = new DeclarationProgress();
			var tokenSource = new CancellationTokenSource();
			var task = Task.Run(() => declarationsService.CanDeleteDeclarations(declarationsIds, progress, tokenSource.Token), tokenSource.Token);
			if (dialogProvider.CreateBuilder()
				.SetTitle(_UsuwanieDeklaracji)
				.SetMessage(MessageType.Information, "Trwa sprawdzanie. Proszę czekać.")
				.AddProgressBar(progress,
					conf => conf
					.CloseDialogAfterFinished(TimeSpan.FromSeconds(2))
					.SetProgressBarMode(ProgressBarMode.Normal))
				.AddButtons(DialogButton.Break.SetPrimary(true).SetDefault(true))
				.CreateDialog()
				.ShowDialog()?.ButtonType == DialogButton.Type.Break)
			{
				// After cancellation the method still waits for the task's result, marks it
				// aborted and returns it without showing any obstacle dialogs.
				tokenSource.Cancel(true);
				task.Result.Aborted = true;
				return task.Result;
			}

			DeclarationsDeleteResults result = task.Result;
			if (result.Aborted)
			{
				return result;
			}
			// Tracks, for each obstacle kind, whether the user chose Skip all. Every obstacle
			// returned other than NoObstacle must be one of these six keys, or the indexer throws.
			SortedList<DeclarationDeleteObstacle, bool> skipAllShowFullSizeObstacles = new SortedList<DeclarationDeleteObstacle, bool>();
			skipAllShowFullSizeObstacles[DeclarationDeleteObstacle.Approved] = false;
			skipAllShowFullSizeObstacles[DeclarationDeleteObstacle.EDeclarationStoreConfirmation] = false;
			skipAllShowFullSizeObstacles[DeclarationDeleteObstacle.EDecl] = false;
			skipAllShowFullSizeObstacles[DeclarationDeleteObstacle.CloudEDeclarationWithEDeclaration] = false;
			skipAllShowFullSizeObstacles[DeclarationDeleteObstacle.EDeclarationSent] = false;
			skipAllShowFullSizeObstacles[DeclarationDeleteObstacle.JPK] = false;
			foreach (var res in result)
			{
				// A declaration with an obstacle gets a dialog unless Skip all was chosen earlier
				// for the same kind. Other obstacle kinds still produce dialogs.
				if (res.DeleteObstacle != DeclarationDeleteObstacle.NoObstacle
				   && skipAllShowFullSizeObstacles[res.DeleteObstacle] == false)
				{
					DialogButton.Type? clickedButton = null;
					if (res.DeleteObstacle == DeclarationDeleteObstacle.Approved)
					{
						clickedButton = ShowCantDeleteMessage($"Deklaracja '{res.DeclarationName}' posiada status zatwierdzona. Nie posiadasz uprawnień do usunięcia tej deklaracji.", "140010");
					}
					else if (res.DeleteObstacle == DeclarationDeleteObstacle.EDecl)
					{
						clickedButton = ShowCantDeleteMessage($"Deklaracja '{res.DeclarationName}' posiada wystawioną e-deklarację. Nie posiadasz uprawnień do usunięcia deklaracji z takim powiązaniem.", "140010");
					}
					else if (res.DeleteObstacle == DeclarationDeleteObstacle.JPK)
					{
						clickedButton = ShowCantDeleteMessage($"Deklaracja '{res.DeclarationName}' posiada powiązany z nią JPK. Nie posiadasz uprawnień do usunięcia deklaracji z takim powiązaniem.", "140010");
					}
					else if (res.DeleteObstacle == DeclarationDeleteObstacle.EDeclarationStoreConfirmation)
					{
						clickedButton = ShowCantDeleteMessageEDeclaration($"Deklaracja '{res.DeclarationName}' posiada status potwierdzony (pobrane UPO). Takiej deklaracji nie można usunąć.");
					}
					else if (res.DeleteObstacle == DeclarationDeleteObstacle.CloudEDeclarationWithEDeclaration)
					{
						clickedButton = ShowCantDeleteMessageEDeclaration($"Nie można usunąć eDeklaracji '{res.DeclarationName}' wysłanej do eDeklaracji w Chmurze.");
					}
					else if (res.DeleteObstacle == DeclarationDeleteObstacle.EDeclarationSent)
					{
						clickedButton = ShowCantDeleteMessageEDeclarationWithoutGoToEDeclarationButton($"Deklaracja '{res.DeclarationName}' posiada status wysłana. Takiej deklaracji nie można usunąć.");
					}

					// Skip or closing the dialog moves on to the next declaration. Skip all
					// silences this obstacle kind for the rest of the loop. Break marks the result
					// aborted and returns at once, leaving later declarations unshown. None of
					// these choices changes an entry's DeleteStatus.
					if (clickedButton == DialogButton.Type.SkipAll)
					{
						skipAllShowFullSizeObstacles[res.DeleteObstacle] = true;
					}
					else if (clickedButton == DialogButton.Type.Break)
					{
						result.Aborted = true;
						return result;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Error dialog with Skip (the default), Skip all and Break. The help button opens the
		/// given topic and leaves the dialog open.
		/// </summary>
		private DialogButton.Type? ShowCantDeleteMessage(string message, string helpTopic)
		{
			return dialogProvider.CreateBuilder()
				.SetTitle(_UsuwanieDeklaracji)
				.SetMessage(MessageType.Error, message)
				.AddButtons(DialogButton.Skip.SetCloseAfterClick(true).SetDefault(true).SetPrimary(true),
							DialogButton.SkipAll.SetCloseAfterClick(true),
							DialogButton.Break.SetPrimary(false)
				)
				.AddAdditionalButtons(DialogButton.HelpOnline.SetCloseAfterClick(false).OnClick(b => HelpProvider.ShowHelpTopic(helpTopic)))
				.CreateDialog()
				.ShowDialog()?.ButtonType;
		}
		/// <summary>
		/// Same choices as ShowCantDeleteMessage, but the extra button closes the dialog and opens
		/// the cloud e-declarations list. Closing this way returns that button's type, which the
		/// caller treats like Skip.
		/// </summary>
		private DialogButton.Type? ShowCantDeleteMessageEDeclaration(string message)
		{
			return dialogProvider.CreateBuilder()
				.SetTitle(_UsuwanieDeklaracji)
				.SetMessage(MessageType.Error, message)
				.AddButtons(DialogButton.Skip.SetCloseAfterClick(true).SetDefault(true).SetPrimary(true),
							DialogButton.SkipAll.SetCloseAfterClick(true),
							DialogButton.Break.SetPrimary(false)
				)
				.AddAdditionalButtons(DialogButton.HelpOnline.SetText("Przejdź do eDeklaracji w Chmurze").SetCloseAfterClick(true).OnClick(b => DeclarationsUICommands.ShowCloudEDeclarationstionsList.Execute(this, null)))
				.CreateDialog()
				.ShowDialog()?.ButtonType;
		}
		/// <summary>
		/// Same Skip, Skip all and Break choices with no extra button. It is used for sent
		/// declarations, where there is nowhere to go.
		/// </summary>
		private DialogButton.Type? ShowCantDeleteMessageEDeclarationWithoutGoToEDeclarationButton(string message)
		{
			return dialogProvider.CreateBuilder()
				.SetTitle(_UsuwanieDeklaracji)
				.SetMessage(MessageType.Error, message)
				.AddButtons(DialogButton.Skip.SetCloseAfterClick(true).SetDefault(true).SetPrimary(true),
							DialogButton.SkipAll.SetCloseAfterClick(true),
							DialogButton.Break.SetPrimary(false)
				)
				.CreateDialog()
				.ShowDialog()?.ButtonType;
		}

		/// <summary>
		/// Shows the service's message, if any, as an error without changing CanConfirm. If there
		/// is a question, any answer other than Yes sets CanConfirm to false.
		/// </summary>
		public CanConfirmDeclarationResult CanConfirmDeclaration(int declarationId)
		{
			var canConfirm = declarationsService.CanConfirmDeclaration(declarationId);
			if (!String.IsNullOrEmpty(canConfirm.Message))
				_showMessage.ShowError(canConfirm.Message, GetMessageTitle());

			if (!String.IsNullOrEmpty(canConfirm.Question))
				if (MessageResult.Yes != _showMessage.ShowQuestion(canConfirm.Question, GetMessageTitle()))
					canConfirm.CanConfirm = false;

			return canConfirm;
		}

		private string GetMessageTitle()
		{
			return applicationInfo.ProductNameWithLine;
		}


		#region JPK
		private void ShowMessageNoRightsToGenerate()
		{
			// The trailing carriage return separates this text from the permissions hint that is
			// appended to it.
			string message = "Nie posiadasz uprawnień do generowania JPK.\r";
			_showMessage.ShowError(message + InformationPermissionsChange, "Komunikat");
		}
		private void ShowMessageNoRightsToReplace()
		{
			string message = "Wygenerowanie nowego JPK wymaga usunięcia poprzedniego i zastąpienia go nowym.\rNie posiadasz uprawnień do usuwania JPK.\r";
			_showMessage.ShowError(message + InformationPermissionsChange, "Komunikat");
		}
		private void ShowMessageJPKAlreadyExists()
		{
			string message = "Do wskazanej deklaracji został już wygenerowany i wysłany JPK. Aby wygenerować kolejny raport JPK, należy utworzyć korektę wybranej deklaracji.";
			_showMessage.ShowError(message, "Komunikat");
		}
		private void ShowMessageNoRightsToRDF()
		{
			string message = "Nie posiadasz uprawnień do modułu RDF.\r";
			_showMessage.ShowError(message + InformationPermissionsChange, "Komunikat");
		}
		/// <summary>
		/// Without the GUI, replacement is assumed to be agreed and no question is shown.
		/// </summary>
		private bool ShowQuestionForReplace(bool useGUIForExport)
		{
			bool result = false;
			if (useGUIForExport)
			{
				string message = "Do wskazanej deklaracji został już wygenerowany JPK. Wygenerowanie kolejnego, spowoduje usunięcie poprzedniego JPK i zastąpienie go nowym.\rCzy chcesz kontynuować?";
				result = _showMessage.ShowQuestion(message, "Komunikat") == MessageResult.Yes;
			}
			else
			{
				result = true; // trzeba usunac span poprzedni jpk
			}
			return result;
		}
		private bool CheckPermissionToRDFModuleAccess(bool useGUIForExport)
		{
			bool result = declarationsService.CheckPermissionToRDFModuleAccess();
			if (result == false && useGUIForExport)
			{
				ShowMessageNoRightsToRDF();
			}
			return result;
		}
		private bool CheckPermissionToJPKGeneration(bool useGUIForExport)
		{
			bool result = declarationsService.CheckPermissionToJPKAccess();
			if (result == false && useGUIForExport)
			{
				ShowMessageNoRightsToGenerate();
			}
			return result;
		}
		/// <summary>
		/// Needs both the generation right and the JPK delete right. The delete right is asked for
		/// only when generation is allowed. With the GUI on and generation denied, both the
		/// generation error and the replace error are shown.
		/// </summary>
		private bool CheckPermissionToJPKReplace(bool useGUIForExport)
		{
			bool result = CheckPermissionToJPKGeneration(useGUIForExport);
			if (result)
			{
				result = declarationsService.CheckPermissionToJPKDelete();
			}
			if (result == false && useGUIForExport)
			{
				ShowMessageNoRightsToReplace();
			}
			return result;
		}
		/// <summary>
		/// Loads the JPK document by its Guid and deletes it through the documents wizard. The -1
		/// id is passed to CIdentifier together with the Guid.
		/// </summary>
		private void DeleteJPKReport(Guid jpkGuid)
		{
			List<IIdentifier> idList = new List<IIdentifier> { new CIdentifier(-1, jpkGuid) };
			List<IDocument> documents = null;
			DocumentsActionManager.GetDocumentsByIds(idList, out documents);
			DocumentsWizardService.PerformDeleteDocuments(new CResult("Usuwanie dokumentów"), documents);

		}
		/// <summary>
		/// Sets exportParams.CancelExportProces instead of returning a value. Every path except the
		/// early RDF-rights exit assigns it from cancelExportProcess at the end.
		/// </summary>
		public void CheckJPKReportCanBeCreated(JpkExportParams exportParams)
		{
			bool cancelExportProcess = false;
			if (!CheckPermissionToRDFModuleAccess(exportParams.ShowGUI)) // sprawdzanie uprawnien do modulu RDF
			{
				exportParams.CancelExportProces = true;
				return;
			}
			var declaration = declarationsService.GetDeclaration(exportParams.DeclarationId);
			// A non-null JPK status means a JPK already exists for the declaration. Otherwise only
			// the generation right is checked.
			if (declaration?.GetJPKStatus() != null)
			{
				// With the GUI on, a JPK at or past State_404_DocumentConfirmationStorage stops
				// the export with a message. Without the GUI, cancel stays false and the export
				// goes on.
				if (declaration?.GetJPKStatus() >= DeclarationEStatus.State_404_DocumentConfirmationStorage) // jestli istnieje dc-10  w stanie SigningFinished
				{
					if (exportParams.ShowGUI) // jeśli nie exportujemy z GUI nie pokazujemy komunikatu tylko wysylamy nowa deklaracje 
					{
						ShowMessageJPKAlreadyExists();
						cancelExportProcess = true;
					}
				}
				else if (declaration.SentToCloud)
				{
					if (exportParams.ShowGUI)
					{
						ShowMessageCantReplaceJpkDueStatusSentToCloud();
						cancelExportProcess = true;
					}
				}
				else if (CheckPermissionToJPKReplace(exportParams.ShowGUI)  // sprawdzanie czy jestes superusem lub uzytkownikiem ktory 
							   && ShowQuestionForReplace(exportParams.ShowGUI))// jestli istnieje stary jpk i jest w stanie konstrukcji lub podpisania to
				{
						DeleteJPKReport(declaration.JpkGuid.Value);// go usuwamy
						cancelExportProcess = false; // i dzialamy dalej
				}
				else
				{
					cancelExportProcess = true;
				}
			}
			else
			{ // czy pozwolenie na eksport jest wymagane
				if (CheckPermissionToJPKGeneration(exportParams.ShowGUI) == false)
				{
					cancelExportProcess = true;
				}

			}
			exportParams.CancelExportProces = cancelExportProcess;


		}

		#endregion

		/// <summary>
		/// Runs its checks in order: type and state, e-declarations right, then licence. The first
		/// failure returns false after its own message. Only then does it look at an existing
		/// e-declaration.
		/// </summary>
		public bool CheckRequirementsForEDeclarationCreating(string strEDeclarationGuid, int declarationId, int declarationType, int declarationState)
		{
			bool result = false;
			if (!CheckDeclarationTypeAndStateForCreate(declarationType, declarationState))
			{
				return result;
			}

			if (!CheckUserHasEDeclarationsAccess())
			{
				return result;
			}

			Guid eDeclarationGuid;
			Guid.TryParse(strEDeclarationGuid, out eDeclarationGuid);

			// When the licence check fails, the method returns false with the licence message
			// shown by IsEdxLicensed.
			if (IsEdxLicensed())
			{
				if (declarationsService.CheckEDeclarationExistsByGuid(eDeclarationGuid))
				{
					// A signed e-declaration blocks replacement even if it was also sent to the
					// cloud, because the signed branch is tested first.
					bool isSigned = !IsEDeclarationNotSigned(declarationId);
					bool isSentToCloud = IsEDeclarationSentToCloud(declarationId);
					if (!isSigned && !isSentToCloud)
					{
						// When the user declines, the existing e-declaration is opened and false
						// is returned. When the user accepts, the result is whether the service
						// deleted it.
						if (!AskForEDeclarationReplace())
						{
							// Jeœli nie ma zgody u¿ytkownika na zast¹pienie e-Deklaracji to nale¿y przejœæ do edycji.
							ShowEDeclaration(eDeclarationGuid, declarationType);
						}
						else
						{
							result = declarationsService.DeleteDeclaration(new CIdentifier(eDeclarationGuid));
						}
					}
					else if (isSigned)
					{
						// E-Deklaracja posiada status inny ni¿ Signed lub SendError.
						// Dalsze dzia³anie nie jest mo¿liwe.
						ShowMessageCantReplaceDueStatusSigned(declarationId);
					}
					else
					{
						ShowMessageCantReplaceDueStatusSentToCloud();
					}
				}
				else
				{
					// Zapis wybranego stanu metryki do bazy danych
					declarationsService.SaveStatusEDeclaration(declarationId, declarationState);
					result = true;
				}
			}

			return result;
		}

		public void ShowEDeclaration(Guid eDeclarationGuid, int declarationType)
		{
			fkNavigator.ViewEDetails(declarationType, eDeclarationGuid.ToString());
		}

		public void ShowDeclaration(int declarationType, int declarationId)
		{
			fkNavigator.OpenDeclaration(declarationType, declarationId);
		}

		/// <summary>
		/// Any exception from serialization is shown with its message and turned into false, so
		/// callers only see success or failure.
		/// </summary>
		public bool SaveEDeclarationToXmlFile(string declarationKey, int declarationId, Guid dataGuid, string xmlPath)
		{
			try
			{
				declarationSerializerService.SerializeDeclarationToXml(declarationKey, declarationId, dataGuid, xmlPath);
			}
			catch (Exception ex)
			{
				_showMessage.ShowError(ex.Message, "Zapis e-Deklaracji do pliku");
				return false;
			}

			return true;
		}

		#region LinkClient
		/// <summary>
		/// Minimal link client for the declaration picker. Only the use action matters: the
		/// navigator sets it and later invokes it with the chosen declaration. Close and set-link
		/// calls do nothing.
		/// </summary>
		private class LinkClient : ILinkClient
		{
			private Action<UseLinkData> useLink;
			public void Client_CloseLink(bool activateFrame)
			{
			}
			public void Client_SetLink(ILinkClientProxy control)
			{
			}
			public void Client_SetUseAction(Action<UseLinkData> action)
			{
				this.useLink = action;
			}
			public void Client_UseLink(UseLinkData data)
			{
				// A use-link call that arrives before any action is set is ignored.
				useLink?.Invoke(data);
			}
		}
		#endregion

		/// <summary>
		/// Modeluje strukturę mówiącą o postępie operacji
		/// </summary>
		private class DeclarationProgress :
			IProgress<int>,
			IProgressChangeRequested
		{
			public int Progress { get; private set; }
			public event ProgressChangeRequestedEventHandler ProgressChangeRequested;
			/// <summary>
			/// Stores the value and raises the change event on whichever thread called Report.
			/// </summary>
			public void Report(int value)
			{
				Progress = value;
				ProgressChangeRequested?.Invoke(this, new ProgressChangeRequestedEventArgs(Progress));
			}
		}
	}
}
