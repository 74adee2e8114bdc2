/*
 * Defines result codes for a category comparison check and for a publish attempt.
 */
namespace Quabevo.View.InquireBill.ViewModels
{
  public enum CatCheckResult
  {
    HaveNoLevel3 = 0,
    //有结果但都不是3级
    Equal = 1,
    //二级分类一致
    Unqual = 2 //二级分类不一致
  }

  public enum PulishSplitResult
  {
    NetWorkError = 0,
    AccountError = 1,
    BeyondLimit = 2,
    UnknownError = 3,
    Doen = 4
  }
}
