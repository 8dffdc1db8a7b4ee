// The fitter's mapped types (the design-wide resources' and the viewer's saved data) are found by the type mapper's scan.
[assembly: NorleNo.Common.Base.CyTypeMapperAssembly]
