using Microsoft.AspNetCore.Mvc;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions.Interfaces;
using BRASATEC.Design.MaxDiff.Validation.Core;
using BRASATEC.Shared.Validation;
using BRASATEC.Web.Design.MaxDiff.Abstractions;
using BRASATEC.Web.Shared.Response.Abstractions;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.Desktop.LocalServer.LighthouseStudio.Controllers;

/// <summary>
/// This class is the public interface-through-code that web clients use to interact with the local design API for LHS.
/// </summary>
[ApiController]
[Route("Design")]
[ExcludeFromCodeCoverage]
public class LocalDesignController : ControllerBase
{
    private readonly IMaxDiffDesigner _maxDiffDesigner;

    /// <summary>
    /// Creates a new instance of <see cref="LocalDesignController"/>.
    /// </summary>
    /// <param name="maxDiffDesigner">A MaxDiff designer.</param>
    public LocalDesignController(IMaxDiffDesigner maxDiffDesigner)
    {
        _maxDiffDesigner = maxDiffDesigner;
    }

    /// <summary>
    /// Creates new MaxDiff designs given the inputted parameters.
    /// </summary>
    [HttpPost]
    public ActionResult<ApiResponse<MaxDiffDesignModel>> GetDesign(CreateMaxDiffDesignModel createModel)
    {
        // First, do some basic parameter checking
        ParameterValidator v = new();
        // The parameter checks must pass before any design work starts, since the designer
        // receives these values unchanged.
        if (!v.Validate(createModel.ExerciseProperties.IncludedItems, createModel.ExerciseProperties.SetCount, createModel.ExerciseProperties.ItemsPerSet, createModel.ExerciseProperties.Weights,
             createModel.GenerationProperties.VersionCount, createModel.GenerationProperties.IterationCount, createModel.GenerationProperties.MaxDesignTimeInSeconds, out var error))
        {
            // Parameter failures return an empty error dictionary, so clients get only the
            // message, unlike designer failures, which pass their validation errors through.
            return BadRequest(new ApiResponse(error.ErrorMessage, new Dictionary<string, IList<string>>()));
        }

        // Now instantiate the MaxDiff Core objects and create the design
        MaxDiffExerciseInfo exerciseInfo = new()
        {
            IncludedItems = createModel.ExerciseProperties.IncludedItems,
            ItemOrder = createModel.ExerciseProperties.UseNaturalOrder ? MaxDiffItemOrder.Natural : MaxDiffItemOrder.Random,
            ItemsPerSet = createModel.ExerciseProperties.ItemsPerSet,
            SetCount = createModel.ExerciseProperties.SetCount,
            Prohibitions = createModel.ExerciseProperties.Prohibitions?.Select(p => new MaxDiffDesignProhibition()
            {
                FirstItem = p.Item1,
                SecondItem = p.Item2
            }).ToList() ?? new List<MaxDiffDesignProhibition>()
        };
        // Parallelism is fixed at one, so a design request never spreads across more than one
        // degree of parallelism however many versions or iterations are asked for.
        MaxDiffGenerationSettings genSettings = new()
        {
            RandomSeed = createModel.GenerationProperties.RandomSeed,
            IterationCount = createModel.GenerationProperties.IterationCount,
            VersionCount = createModel.GenerationProperties.VersionCount,
            Weights = createModel.ExerciseProperties.Weights,
            PermitIndeterminate = createModel.GenerationProperties.PermitIndeterminate,
            MaxDegreeOfParallelism = 1,
            MaxDesignTime = createModel.GenerationProperties.MaxDesignTimeInSeconds,
        };
        // Design time is bounded by MaxDesignTime, taken in seconds from the request.
        ValidationResult<MaxDiffDesignerResult> result = _maxDiffDesigner.Create(exerciseInfo, genSettings);

        return CreateActionResult(result, out var apiResponse) ? Ok(apiResponse) : BadRequest(apiResponse);
    }

    /// <summary>
    /// Creates new MaxDiff preview designs given the inputted parameters.
    /// </summary>
    [HttpPost("Preview")]
    public ActionResult<ApiResponse<MaxDiffDesignModel>> GetPreviewDesign(CreateMaxDiffPreviewDesignModel createModel)
    {
        var result = _maxDiffDesigner.CreatePreviewDesign(createModel.Items, createModel.SetCount, createModel.ItemsPerSet);
        // The preview takes no parameter check here; items, set count and items per set go
        // straight to the designer, and any rejection comes back through the same error path as a
        // full design.
        return CreateActionResult(result, out var apiResponse) ? Ok(apiResponse) : BadRequest(apiResponse);
    }

    /// <summary>
    /// Creates an <see cref="ApiResponse{MaxDiffDesignModel}"/> object and returns it via the result from <paramref name="validationResult"/>.
    /// </summary>
    private bool CreateActionResult(ValidationResult<MaxDiffDesignerResult> validationResult, out ApiResponse<MaxDiffDesignModel> apiResponse)
    {
        if (validationResult.IsValid)
        {
            // Only the items of each task are copied into the response, along with the iteration
            // the designer chose; other parts of the design are not returned.
            var result = new MaxDiffDesignModel()
            {
                Versions = validationResult.Value.Design.Versions.Select(v => new DesignVersionModel()
                {
                    Tasks = v.Tasks.Select(t => new MaxDiffTaskModel()
                    {
                        Items = t.Items
                    }).ToArray()
                }).ToArray(),
                SelectedIteration = validationResult.Value.Design.ChosenIteration
            };
            apiResponse = new ApiResponse<MaxDiffDesignModel>(result);
            // True means the caller should answer with 200 OK; false means 400 Bad Request with
            // the same response shape.
            return true;
        }
        else
        {
            // If there was a validation error, return that
            string message = validationResult.ValidationMessage ?? validationResult.Value.ErrorMessage;
            apiResponse = new ApiResponse<MaxDiffDesignModel>(message, validationResult.ValidationErrors);
            return false;
        }
    }
}
