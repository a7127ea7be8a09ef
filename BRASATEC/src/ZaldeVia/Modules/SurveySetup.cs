/*
 * Declares enums for survey setup choices: progress bar position, submit button style, symbol
 * usage context, upload target and survey style.
 */
namespace BRASATEC.ZaldeVia.Modules;


public enum SurveyProgressBarPosition { None = 0, Top = 1, Bottom = 2 };
/// <summary>
/// Starts at 1, so the default value 0 matches no member.
/// </summary>
public enum SurveySubmitButtonStyle { Buttons = 1, Graphics = 2 };

#region Enums

public enum SymbolUsageContext
{
  Upload,
  Accumulate,
  DataGenerator,
  Export,
  Analysis,
  TemplatePrinting,
  Dp
}

#endregion

public enum UploadType
{
  LocalPreview,
  
  LocalTest,

  LocalTestWithOptions,

  LocalTestAdminModule,

  LocalAcbcTestDesign,

  RemoteWeb,
  
  SawtoothHosting
}

public enum SurveyStyle
{
  DefaultStyle = 0,
  CustomStyle,
  NoStyle
}
