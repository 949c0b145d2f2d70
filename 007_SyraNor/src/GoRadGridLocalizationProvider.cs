/*
 * Supplies the text a Telerik RadGridView shows for its filter menus and dialogs, context menus,
 * conditional formatting editor, column chooser and grouping panel. It does this by overriding
 * GetLocalizedString with one switch on the requested id. Matching is an exact, case-sensitive
 * string comparison, so an id gets custom text only when it is spelled exactly as the grid
 * requests it. Most entries return English text; a few return Portuguese, such as the add-row
 * prompt, the grouping panel texts, the empty-grid message and the filter error caption.
 */
using Telerik.WinControls.UI.Localization;

namespace SyraNor
{
    /// <summary>
    /// Holds no state: each result depends only on the id, so one instance can serve every grid
    /// that uses it.
    /// </summary>
    public class GoRadGridLocalizationProvider : RadGridLocalizationProvider
    {
            // Methods
        public override string GetLocalizedString(string id)
        {
            // Ids not listed return the base provider's text.
            switch (id)
            {
                // Keys are matched as written, including the plural "FilterFunctions" in this key
                // and in FilterFunctionsCustom. This entry returns Portuguese "Entre" while the
                // other filter-function labels in this group are English, such as "Not between"
                // for FilterFunctionNotBetween.
                case "FilterFunctionsBetween":
                    return "Entre";
                case "FilterFunctionContains":
                    return "Contains";
                case "FilterFunctionDoesNotContain":
                    return "Does not contain";
                case "FilterFunctionEndsWith":
                    return "Ends with";
                case "FilterFunctionEqualTo":
                    return "Equals";
                case "FilterFunctionGreaterThan":
                    return "Greater than";
                case "FilterFunctionGreaterThanOrEqualTo":
                    return "Greater than or equal to";
                case "FilterFunctionIsEmpty":
                    return "Is empty";
                case "FilterFunctionIsNull":
                    return "Is null";
                case "FilterFunctionLessThan":
                    return "Less than";
                case "FilterFunctionLessThanOrEqualTo":
                    return "Less than or equal to";
                case "FilterFunctionNoFilter":
                    return "No filter";
                case "FilterFunctionNotBetween":
                    return "Not between";
                case "FilterFunctionNotEqualTo":
                    return "Not equal to";
                case "FilterFunctionNotIsEmpty":
                    return "Is not empty";
                case "FilterFunctionNotIsNull":
                    return "Is not null";
                case "FilterFunctionStartsWith":
                    return "Starts with";
                case "FilterFunctionsCustom":
                    return "Custom";
                // Operator ids return compact names without spaces, such as "NotContain" or
                // "GreaterThanOrEqual", unlike the spaced function labels above. The only
                // exception is FilterOperatorNoFilter, which returns "No filter".
                case "FilterOperatorBetween":
                    return "Between";
                case "FilterOperatorContains":
                    return "Contains";
                case "FilterOperatorDoesNotContain":
                    return "NotContain";
                case "FilterOperatorEndsWith":
                    return "EndsWith";
                case "FilterOperatorEqualTo":
                    return "Equal";
                case "FilterOperatorGreaterThan":
                    return "GreaterThan";
                case "FilterOperatorGreaterThanOrEqualTo":
                    return "GreaterThanOrEqual";
                case "FilterOperatorIsEmpty":
                    return "IsEmpty";
                case "FilterOperatorIsNull":
                    return "IsNull";
                case "FilterOperatorLessThan":
                    return "LessThan";
                case "FilterOperatorLessThanOrEqualTo":
                    return "LessThanOrEqual";
                case "FilterOperatorNoFilter":
                    return "No filter";
                case "FilterOperatorNotBetween":
                    return "NotBetween";
                case "FilterOperatorNotEqualTo":
                    return "NotEqual";
                case "FilterOperatorNotIsEmpty":
                    return "NotEmpty";
                case "FilterOperatorNotIsNull":
                    return "NotNull";
                case "FilterOperatorStartsWith":
                    return "StartsWith";
                // The Like and ContainedIn operators have no matching FilterFunction entry in this
                // switch, so only their operator text is set here.
                case "FilterOperatorIsLike":
                    return "Like";
                case "FilterOperatorNotIsLike":
                    return "NotLike";
                case "FilterOperatorIsContainedIn":
                    return "ContainedIn";
                case "FilterOperatorNotIsContainedIn":
                    return "NotContainedIn";
                case "FilterOperatorCustom":
                    return "Custom";
                // CustomFilterMenuItem returns "Custom", the same text as FilterOperatorCustom and
                // FilterFunctionsCustom. The ids that follow cover the custom filter dialog's
                // caption, label, And/Or choices, buttons, Not check box and true/false values.
                case "CustomFilterMenuItem":
                    return "Custom";
                case "CustomFilterDialogCaption":
                    return "RadGridView Filter Dialog";
                case "CustomFilterDialogLabel":
                    return "Show rows where:";
                case "CustomFilterDialogRbAnd":
                    return "And";
                case "CustomFilterDialogRbOr":
                    return "Or";
                case "CustomFilterDialogBtnOk":
                    return "OK";
                case "CustomFilterDialogBtnCancel":
                    return "Cancel";
                case "CustomFilterDialogCheckBoxNot":
                    return "Not";
                case "CustomFilterDialogTrue":
                    return "True";
                case "CustomFilterDialogFalse":
                    return "False";
                // Texts for the filter menu: list header, search box text, clear action, OK/Cancel
                // buttons and the All, search-result, Null and Not Null selections.
                case "FilterMenuAvailableFilters":
                    return "Available Filters";
                case "FilterMenuSearchBoxText":
                    return "Search...";
                case "FilterMenuClearFilters":
                    return "Clear Filter";
                case "FilterMenuButtonOK":
                    return "OK";
                case "FilterMenuButtonCancel":
                    return "Cancel";
                case "FilterMenuSelectionAll":
                    return "All";
                case "FilterMenuSelectionAllSearched":
                    return "All Search Result";
                case "FilterMenuSelectionNull":
                    return "Null";
                case "FilterMenuSelectionNotNull":
                    return "Not Null";
                // Logical operators are returned in upper case, unlike the "And" and "Or" returned
                // for the custom filter dialog.
                case "FilterLogicalOperatorAnd":
                    return "AND";
                case "FilterLogicalOperatorOr":
                    return "OR";
                case "FilterCompositeNotOperator":
                    return "NOT";
                // Column and row context menu entries for deleting, sorting, grouping, hiding,
                // choosing columns and pinning.
                case "DeleteRowMenuItem":
                    return "Delete Row";
                case "SortAscendingMenuItem":
                    return "Sort Ascending";
                case "SortDescendingMenuItem":
                    return "Sort Descending";
                case "ClearSortingMenuItem":
                    return "Clear Sorting";
                case "ConditionalFormattingMenuItem":
                    return "Conditional Formatting";
                case "GroupByThisColumnMenuItem":
                    return "Group by this column";
                case "UngroupThisColumn":
                    return "Ungroup this column";
                case "ColumnChooserMenuItem":
                    return "Column Chooser";
                case "HideMenuItem":
                    return "Hide Column";
                case "UnpinMenuItem":
                    return "Unpin Column";
                case "UnpinRowMenuItem":
                    return "Unpin Row";
                // PinMenuItem returns "Pinned state", while the four PinAt ids below name each
                // position.
                case "PinMenuItem":
                    return "Pinned state";
                case "PinAtLeftMenuItem":
                    return "Pin at left";
                case "PinAtRightMenuItem":
                    return "Pin at right";
                case "PinAtBottomMenuItem":
                    return "Pin at bottom";
                case "PinAtTopMenuItem":
                    return "Pin at top";
                case "BestFitMenuItem":
                    return "Best Fit";
                case "PasteMenuItem":
                    return "Paste";
                case "EditMenuItem":
                    return "Edit";
                case "ClearValueMenuItem":
                    return "Clear Value";
                case "CopyMenuItem":
                    return "Copy";
                // The add-new-row prompt is Portuguese, although the menu texts around it are
                // English.
                case "AddNewRowString":
                    return "Clique aqui para adicionar um novo registro.";
                // Labels, group titles and buttons of the conditional formatting rules dialog.
                case "ConditionalFormattingCaption":
                    return "Conditional Formatting Rules Manager";
                case "ConditionalFormattingLblColumn":
                    return "Format only cells with";
                case "ConditionalFormattingLblName":
                    return "Rule name:";
                case "ConditionalFormattingLblType":
                    return "Cell value:";
                case "ConditionalFormattingLblValue1":
                    return "Value 1:";
                case "ConditionalFormattingLblValue2":
                    return "Value 2:";
                case "ConditionalFormattingGrpConditions":
                    return "Rules";
                case "ConditionalFormattingGrpProperties":
                    return "Rule Properties";
                case "ConditionalFormattingChkApplyToRow":
                    return "Apply this rule to entire row";
                case "ConditionalFormattingBtnAdd":
                    return "Add new rule";
                case "ConditionalFormattingBtnRemove":
                    return "Remove selected rule";
                case "ConditionalFormattingBtnOK":
                    return "OK";
                case "ConditionalFormattingBtnCancel":
                    return "Cancel";
                case "ConditionalFormattingBtnApply":
                    return "Apply";
                // From here on, each id is already the display text and is returned unchanged, so
                // what the grid shows is exactly the id, whatever the base provider would return.
                case "Rule applies on:":
                    return "Rule applies on:";
                case "[Choose one]":
                    return "[Choose one]";
                case "equals to [Value1]":
                    return "equals to [Value1]";
                case "is not equal to [Value1]":
                    return "is not equal to [Value1]";
                case "starts with [Value1]":
                    return "starts with [Value1]";
                case "ends with [Value1]":
                    return "ends with [Value1]";
                case "contains [Value1]":
                    return "contains [Value1]";
                case "does not contain [Value1]":
                    return "does not contain [Value1]";
                case "is greater than [Value1]":
                    return "is greater than [Value1]";
                case "is greater than or equal [Value1]":
                    return "is greater than or equal [Value1]";
                case "is less than [Value1]":
                    return "is less than [Value1]";
                case "is less than or equal to [Value1]":
                    return "is less than or equal to [Value1]";
                case "is between [Value1] and [Value2]":
                    return "is between [Value1] and [Value2]";
                // The key repeats [Value1] twice; it must stay exactly as the grid requests it, or
                // the base provider's text is shown.
                case "is not between [Value1] and [Value1]":
                    return "is not between [Value1] and [Value1]";
                case "ColumnChooserFormCaption":
                    return "Column Chooser";
                case "ColumnChooserFormMessage":
                    // The embedded "\n" characters split the message into three lines.
                    return "Drag a column header from the\ngrid here to remove it from\nthe current view.";
                // Portuguese texts for the grouping panel prompt and header, the empty-grid
                // message and the filter form's error caption.
                case "GroupingPanelDefaultMessage":
                    return "Arraste aqui uma coluna que deseja agrupar.";
                case "GroupingPanelHeader":
                    return "Agrupado por:";
                case "NoDataText":
                    return "Não há dados para mostrar";
                case "CompositeFilterFormErrorCaption":
                    return "Erro de filtro";
                default :
                    return base.GetLocalizedString(id);

            }
        }
    }
}
