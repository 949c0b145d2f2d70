-- Uma tarefa.
SELECT * FROM ProcSegPlano (nolock) WHERE id_ProcSegPlano = @p_id;
