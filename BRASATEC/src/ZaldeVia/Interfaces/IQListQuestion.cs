/*
 * Extends IQuestion for questions tied to lists: GetListName takes a project and a symbol and
 * returns a list name, and GetUsedLists returns list names.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IQListQuestion: IQuestion
    {
        string GetListName(ILighthouseProject lighthouseProject, string symbol);
        IEnumerable<string> GetUsedLists();
    }
}
