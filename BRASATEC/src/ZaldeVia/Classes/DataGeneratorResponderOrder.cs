/*
 * Six ordering points valued 0 to 5, from BeforeAll to AfterAll.
 */
namespace BRASATEC.ZaldeVia.Classes;

public enum DataGeneratorResponderOrder
{
    BeforeAll = 0,
    BeforeQuestion,
    BeforeVariable,
    AfterVariable,
    AfterQuestion,
    AfterAll,
}
